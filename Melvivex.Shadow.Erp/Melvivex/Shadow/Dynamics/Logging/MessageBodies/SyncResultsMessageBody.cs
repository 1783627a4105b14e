/*
 * Telemetry payload that turns each sync result metadata item and each sync result into its own
 * telemetry object.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Melvivex.Shadow.Adapter.GP.ViewModels;
using Melvivex.Shadow.Dynamics.Domain;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Dynamics.Logging.MessageBodies
{
    public class SyncResultsMessageBody : ITelemeterizable
    {
        public IEnumerable<SyncResultMetadata> Metadata { get; set; }
        public IEnumerable<SyncResultInfo> SyncResults { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic obj = new ExpandoObject();
                // A null collection gives a null property and a null item gives a null element.
                // Select is deferred, so each item's telemetry is built when the sequence is
                // enumerated and again on every enumeration.
                obj.MetaData = Metadata?.Select(x => x?.TelemetryInformation);
                obj.Results = SyncResults?.Select(x => x?.TelemetryInformation);
                return obj;
            }
        }
    }
}
