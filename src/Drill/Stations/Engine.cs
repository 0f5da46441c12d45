/*
 * Lets the player raise or lower engine power with up and down input, and adds the current power
 * to a total once per frame so ReadStrength returns the sum since the previous read and then
 * resets it; for example power 2 held over 30 frames reads as 60.
 */
namespace Drill.Stations
{
    public class Engine : Station
    {
        private int powerOutput;
        
        protected override void StationUpdate()
        {
            powerOutput += GetCurrentPower();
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

        public int ReadStrength()
        {
            var strength = powerOutput;
            powerOutput = 0;
            return strength;
        }
    }
}
