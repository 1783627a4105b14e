/*
 * Packages a bulk import batch's URL, derived session id, sync log id and per-entity import
 * outcome counts into a telemetry payload. The payload is built fresh on every read of
 * TelemetryInformation, and unlike the export summary it carries no checkpoint fields.
 */
using System.Collections.Generic;
using System.Dynamic;
using Melvivex.Shadow.Edge.DataAccess;
using Melvivex.Shadow.Core.Shadow.Logging.Extensions;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Edge.Logging
{
    public class BulkPayloadImportSummary : ITelemeterizable
    {
        public BatchDetail BatchDetail { get; set; }
        public IList<EntityImportSummary> Summaries { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic messageBodyObject = new ExpandoObject();
                messageBodyObject.BatchUrl = BatchDetail?.Url;
                // Null when BatchDetail or its Url is null; the extension method runs only on a
                // non-null URL string.
                messageBodyObject.SyncSessionId = BatchDetail?.Url?.ToString().ExtractBulkSessionIdFromNextUri();
                messageBodyObject.SyncLogId = BatchDetail?.SyncLogId;
                messageBodyObject.ImportSummaries = Summaries;

                return messageBodyObject;
            }
        }
    }

    public class EntityImportSummary
    {
        public string EntityType { get; set; }
        public int AlreadyProcessedCount { get; set; }
        public int FailedCount { get; set; }
        public int SucceededCount { get; set; }
    }
}
