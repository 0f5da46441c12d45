/*
 * Lets the player set oxygen power with up and down input and adds the current power to a
 * production total once per frame. ReadOxygenProduction hands out that total and resets it. The
 * oxygen level is shown as the vertical scale of an indicator.
 */
using UnityEngine;

namespace Drill.Stations
{
    public class Oxygen : Station
    {
        public GameObject oxygenIndicator;

        private int producedOxygen;
        
        protected override void StationUpdate()
        {
            producedOxygen += GetCurrentPower();
        }

        protected override void Interacting(bool left, bool right, bool up, bool down)
        {
            if (down && CanDecreasePower())
            {
                DecreasePower();
            }

            if (up && CanIncreasePower())
            {
                IncreasePower();
            }
        }

        public int ReadOxygenProduction()
        {
            var production = producedOxygen;
            producedOxygen = 0;
            return production;
        }

        public void UpdateOxygenDisplay(float percentage)
        {
            Vector3 scale = oxygenIndicator.transform.localScale;
            // Only the y scale changes, so percentage 0.5 sets the height to half its unscaled
            // size while width and depth stay.
            scale.y = percentage;
            oxygenIndicator.transform.localScale = scale;
        }
    }
}
