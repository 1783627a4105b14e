/*
 * Names three event stages, Tick, Start and Stop, as constant strings.
 */
namespace Melvivex.Shadow.Core.Diagnostics
{
    public static class TelemetryEventFeature
    {
        public const string Tick = "Tick";
        public const string Start = "Start";
        public const string Stop = "Stop";
    }
}
