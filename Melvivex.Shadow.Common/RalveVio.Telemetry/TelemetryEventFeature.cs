namespace RalveVio.Telemetry
{
    /// <summary>
    /// Marks a point in a timed run: start, stop or an interim tick.
    /// </summary>
    public static class TelemetryEventFeature
    {
        public const string Tick = "Tick";
        public const string Start = "Start";
        public const string Stop = "Stop";
    }
}
