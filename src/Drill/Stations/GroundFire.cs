namespace Drill.Stations
{
    /// <summary>
    /// A fire on the drill's floor. As a station, the crew extinguishes it like a burning station.
    /// </summary>
    public class GroundFire : Station
    {
    }
}
