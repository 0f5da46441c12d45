using UnityEngine;

namespace Drill.Stations
{
    /// <summary>
    /// A tool that a player carries. Its strengths go to the station that its carrier starts to
    /// repair or extinguish.
    /// </summary>
    public class Item : MonoBehaviour
    {
        public float repairStrength = 1.0f;
        public float extinguishStrength = 1.0f;
    }
}
