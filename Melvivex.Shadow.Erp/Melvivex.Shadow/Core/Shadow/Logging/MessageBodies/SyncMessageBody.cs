/*
 * A settable record of a named sync event, its elapsed time and its sync option, turned into a new
 * telemetry object on each read.
 */
namespace Melvivex.Shadow.Core.Shadow.Logging.MessageBodies
{
    using System.Dynamic;

    using RalveVio.Telemetry;

    public class SyncMessageBody : ITelemeterizable
    {
        public string EventName { get; set; }

        public long ElapsedMilliseconds { get; set; }

        public SyncOption SyncType { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic telemetry = new ExpandoObject();
                // EventName is emitted under the key EventType, and a null SyncType falls back to
                // the resource default.
                telemetry.EventType = EventName;
                telemetry.ElapsedMilliseconds = ElapsedMilliseconds;
                telemetry.SyncType = SyncType?.ToString() ?? Properties.Resources.DefaultSyncTypeForTelemetry;
                return telemetry;
            }
        }
    }
}
