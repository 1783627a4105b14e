namespace RalveVio.Telemetry
{
    /// <summary>
    /// Category labels for errors, kept apart from the full event names.
    /// </summary>
    public static class TelemetryErrorTypes
    {
        public const string Exception = "Exception";
        public const string Error = "Error";
    }
}
