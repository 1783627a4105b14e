/*
 * Adds the bulk send outcome to the base HTTP response telemetry: success from the status code,
 * and the sync session id and request creation date read from the body.
 */
namespace Melvivex.Shadow.Core.Shadow.Logging.MessageBodies
{
    using System.Dynamic;

    using Melvivex.Shadow.Core.Shadow.Logging.Extensions;

    /// <summary>
    /// Telemetry of the answer to a bulk payload sent to the service.
    /// </summary>
    public class SendPayloadResponseMessageBody : HttpResponseMessageBody
    {
        public override ExpandoObject TelemetryInformation
        {
            get
            {
                // .Result blocks until the body is read; a missing response or content leaves the
                // extracted fields null.
                var responseInfo = Response?.Content?.ReadAsStringAsync().Result?.ExtractBulkInformation();
                dynamic expando = base.TelemetryInformation;
                expando.Results.WasSuccessful = Response?.IsSuccessStatusCode == true;
                expando.SyncSessionId = responseInfo?.SyncSessionId;
                expando.SyncRequestCreationDate = responseInfo?.RequestCreationDate;
                return expando;
            }
        }
    }
}
