/*
 * Adds bulk-sync details from an HTTP response to the base telemetry object, read from the
 * response body and its status code. The nested assignments under Results only work if the base
 * object already carries a Results member.
 */
namespace Melvivex.Shadow.Core.Shadow.Logging.MessageBodies
{
    using System.Dynamic;
    using System.Net;
    using System.Net.Http;

    using Melvivex.Shadow.Core.Shadow.Logging.Extensions;

    public class GetPayloadResponseMessageBody : HttpResponseMessageBody
    {
        #region Public Properties

        /// <summary>
        ///     Gets a strongly typed <see cref="ExpandoObject" />.
        /// </summary>
        public override ExpandoObject TelemetryInformation
        {
            get
            {
                // Blocks until the body is read. A missing response or body leaves responseInfo
                // null, so the session id and creation date are set to null.
                var responseInfo = Response?.Content?.ReadAsStringAsync().Result?.ExtractBulkInformation();
                dynamic expando = base.TelemetryInformation;
                // This only checks that a body exists, not the status code.
                expando.Results.WasSuccessful = Response?.Content != null;
                expando.SyncSessionId = responseInfo?.SyncSessionId;
                expando.SyncRequestCreationDate = responseInfo?.RequestCreationDate;
                // A null Response compares unequal to both codes, so both flags end up false.
                expando.Results.BulkSyncExpired = Response?.StatusCode == HttpStatusCode.NotFound;
                expando.Results.MalformedUrl = Response?.StatusCode == HttpStatusCode.BadRequest;
                return expando;
            }
        }


        #endregion
    }
}
