/*
 * Moves an icon straight down from its parent's origin in proportion to a depth fraction; with
 * displayDistance 4 and percentage 0.25 the icon sits at y = -1.
 */
using UnityEngine;

namespace Drill.ControlPanel
{
    public class DepthMeter : MonoBehaviour
    {
        public GameObject displayIcon;
        public float displayDistance;
        
        private Vector3 distance;

        private void Start()
        {
            // Computed once in Start, so later changes to displayDistance are not picked up.
            distance = new Vector3(0, -displayDistance, 0);
        }

        public void UpdateDepthIndicator(float percentage)
        {
            displayIcon.transform.localPosition = distance * percentage;
        }
    }
}
