using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Drill.ControlPanel
{
    /// <summary>
    /// Shows the active warnings, each once, one a line in the order they were added.
    /// </summary>
    public class StatusDisplay : MonoBehaviour
    {
        public Text text;

        private readonly List<Status> warnings = new List<Status>();

        public void AddWarning(Status status)
        {
            if (!warnings.Contains(status))
            {
                warnings.Add(status);
                UpdateText();
            }
        }

        public void RemoveWarning(Status status)
        {
            if (warnings.Remove(status))
            {
                UpdateText();
            }
        }

        private void UpdateText()
        {
            text.text = string.Join("\n", warnings);
        }
    }
}
