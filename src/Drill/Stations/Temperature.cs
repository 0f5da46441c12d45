/*
 * Places the temperature indicator along the y axis at displayDistance times the given value;
 * displayDistance 3 and value 0.5 give y = 1.5.
 */
using UnityEngine;

namespace Drill.Stations
{
    public class Temperature : Station
    {
        [Header("Temperature")]
        public Transform temperatureIndicator;
        public float displayDistance;

        public void UpdateTemperatureDisplay(float temperature)
        {
            temperatureIndicator.localPosition = new Vector3(0, displayDistance * temperature, 0);
        }
    }
}
