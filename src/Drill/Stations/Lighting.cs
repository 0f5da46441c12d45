/*
 * Lets the player raise or lower lighting power with up and down input; the light level read by
 * the drill is simply the current power, with nothing accumulated.
 */
namespace Drill.Stations
{
    public class Lighting : Station
    {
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

        public int ReadLightLevel() {
            return GetCurrentPower();
        }
    }
}
