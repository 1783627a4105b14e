namespace RalveVio.Core.Telemetry
{
    /// <summary>
    /// Writes telemetry events.
    /// </summary>
    public interface ITelemetryLogger
    {
        void Info(string message);
    }
}
