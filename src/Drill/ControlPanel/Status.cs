namespace Drill.ControlPanel
{
    /// <summary>
    /// The warnings that the status display can show.
    /// </summary>
    public enum Status
    {
        LowIntegrity,
        LowOxygen,
        LowPower,
        HighTemperature
    }
}
