/*
 * Supplies two logging pieces: a telemetry payload that reports a database record count against an
 * API code, and an exception-information provider that registers edge-specific exception names
 * with their codes and user-facing messages. The provider hands its table to the base class's
 * store when it is constructed.
 */
using System.Collections.Generic;
using System.Dynamic;
using RalveVio.Telemetry;
using Melvivex.Shadow.Edge.DataAccess;
using Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders;
using Melvivex.Shadow.Edge.Properties;

namespace Melvivex.Shadow.Edge.Logging
{
    public class ActiveLogCountMessageBody : ITelemeterizable
    {
        public int RecordCount { get; set; }
        public RestApiCode ApiCode { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic messageBodyObject = new ExpandoObject();
                messageBodyObject.DatabaseRecordCount = RecordCount;
                // Converted with ToString so the payload carries text rather than a RestApiCode
                // value.
                messageBodyObject.ApiCode = ApiCode.ToString();
                return messageBodyObject;
            }
        }
    }

    public class EdgeExceptionInformationProvider : CoreExceptionInformationProvider
    {
        /// <summary>
        /// Keyed by exception name; the collection initializer throws at construction if a key
        /// repeats. Field initializers run before the constructor body, so the table is already
        /// filled when it is appended.
        /// </summary>
        private readonly Dictionary<string, IncompleteExceptionInformation> _edgeExceptionInformation =
            new Dictionary<string, IncompleteExceptionInformation>
            {
                {"RequestStatusException", new IncompleteExceptionInformation("VS2003", EdgeExceptionInformationResources.RequestStatusExceptionUserFriendlyMessage)},
                {"GetPayloadException", new IncompleteExceptionInformation("VS2004", EdgeExceptionInformationResources.GetPayloadExceptionUserFriendlyMessage)},
                {"ImportEntitiesFailedException", new IncompleteExceptionInformation("VS2005", EdgeExceptionInformationResources.ImportEntitiesFailedExceptionUserFriendlyMessage)},
                {"ValidationErrorsException", new IncompleteExceptionInformation("VS2006", EdgeExceptionInformationResources.ValidationErrorsExceptionUserFriendlyMessage)},
            };

        public EdgeExceptionInformationProvider()
        {
            AppendToExceptionInformationStore(_edgeExceptionInformation);
        }
    }
}
