/*
 * Writes integrity, elapsed time and pace into UI text fields; pace is scaled, flattened to zero
 * at or below a threshold, and cut to a fixed number of characters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Drill.ControlPanel
{
    public class MeterValues : MonoBehaviour
    {
        public Text integrity;
        public Text time;
        public Text pace;
        public int paceDisplayLength;
        public float paceDisplayFactor;
        public float paceZeroRounding;

        public void SetIntegrity(int newIntegrity)
        {
            integrity.text = "" + newIntegrity;
        }

        public void SetTime(string newTime)
        {
            time.text = newTime ?? "";
        }

        public void SetPace(float newPace)
        {
            newPace *= paceDisplayFactor;
            if (newPace <= paceZeroRounding)
            {
                newPace = 0;
            }

            var str = "" + newPace;
            // Truncates rather than rounds: with factor 10 and pace 0.12345 the text "1.2345"
            // becomes "1.2" when paceDisplayLength is 3.
            pace.text = str.Substring(0, Mathf.Min(paceDisplayLength, str.Length));
        }
    }
}
