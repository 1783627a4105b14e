/*
 * Adds the retry count and the response's Location header to the base telemetry payload that a
 * successful request reports.
 */
using System.Dynamic;
using System.Net.Http.Headers;
using Melvivex.Shadow.Core.Shadow.Logging.Extensions;

namespace Melvivex.Shadow.Core.Shadow.Logging.MessageBodies
{
    public class SuccessfulRequestStatusMessageBody : HttpResponseMessageBody
    {
        public int RetryAttemptCount { get; set; }

        public override ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic telemetryInformation = base.TelemetryInformation;

                telemetryInformation.RetryAttemptCount = RetryAttemptCount;

                telemetryInformation.NextUri = Response?.Headers?.Location?.ToString();

                // The session id is parsed from the same Location string as NextUri. With no
                // Location header, both values stay null.
                telemetryInformation.SyncSessionId = Response?.Headers?.Location?.ToString().ExtractBulkSessionIdFromNextUri();

                return telemetryInformation;
            }
        }
    }
}
