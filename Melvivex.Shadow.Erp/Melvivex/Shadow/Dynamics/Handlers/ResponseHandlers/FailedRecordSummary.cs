using System.Collections.Generic;
using System.Dynamic;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Dynamics.Handlers.ResponseHandlers
{
    /// <summary>
    /// The messages the service gave for the records of one refId it failed to import.
    /// </summary>
    public class FailedRecordSummary : ITelemeterizable
    {
        public string RefId { get; set; }

        public List<string> Messages { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic info = new ExpandoObject();

                info.RefId = RefId;
                info.Messages = Messages;

                return info;
            }
        }
    }
}
