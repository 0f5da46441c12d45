/*
 * Keeps the stations a player overlaps in entry order and treats the most recently added one still
 * present as current, or null when none remain. Removing an older entry keeps the current one,
 * while removing the current one falls back to the entry before it.
 */
using Boo.Lang;
using Drill.Stations;

namespace Player
{
    public class StationStack
    {
        private readonly List<Station> stack = new List<Station>();
        private Station current;

        public void Add(Station station)
        {
            stack.Add(station);
            UpdateCurrent();
        }
        
        public void Remove(Station station)
        {
            stack.Remove(station);
            UpdateCurrent();
        }

        public Station Current()
        {
            return current;
        }

        private void UpdateCurrent()
        {
            current = stack.Count > 0 ? stack[stack.Count - 1] : null;
        }
    }
}
