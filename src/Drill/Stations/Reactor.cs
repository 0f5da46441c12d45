/*
 * Reports the reactor's power output as its current health truncated to a whole number; available
 * power is the same value.
 */
using UnityEngine;

namespace Drill.Stations
{
    public class Reactor : Station
    {
        public int GetPowerOutput()
        {
            return GetCurrentHealth();
        }

        public int GetAvailablePower()
        {
            return GetPowerOutput();
        }
    }
}
