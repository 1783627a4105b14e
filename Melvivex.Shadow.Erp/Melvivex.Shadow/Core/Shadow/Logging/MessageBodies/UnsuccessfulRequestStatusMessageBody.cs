/*
 * Adds a retry count and failure classification flags to the HTTP response telemetry, writing into
 * the object the base class returns instead of building a new one.
 */
namespace Melvivex.Shadow.Core.Shadow.Logging.MessageBodies
{
    using System.Dynamic;
    using System.Net;

    using Melvivex.Shadow.Core.Shadow.Logging.Extensions;

    public class UnsuccessfulRequestStatusMessageBody : HttpResponseMessageBody
    {
        public int RetryAttemptCount { get; set; }

        public override ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic telemetry = base.TelemetryInformation;
                telemetry.ExceptionName = "UnsuccessfulRequestStatusMessageBody";
                telemetry.RetryAttemptCount = RetryAttemptCount;
                // Relies on the base record already holding a Results object. With no Response,
                // both status checks below compare null and come out false, so only NullResponse
                // is true.
                telemetry.Results.NullResponse = Response == null;
                telemetry.Results.BulkSyncExpired = Response?.StatusCode == HttpStatusCode.NotFound;
                telemetry.Results.MalformedUrl = Response?.StatusCode == HttpStatusCode.BadRequest;
                telemetry.SyncSessionId = Response?.RequestMessage?.RequestUri?.ToString().ExtractBulkSessionIdFromNextUri();
                return telemetry;
            }
        }
    }
}
