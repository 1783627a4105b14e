/*
 * Packages a bulk export batch's details and per-entity exported counts into a telemetry payload.
 * Each read of TelemetryInformation builds a new ExpandoObject from the current BatchDetail and
 * Summaries, so values set later show up on the next read.
 */
using System.Collections.Generic;
using System.Dynamic;
using Melvivex.Shadow.Edge.DataAccess;
using Melvivex.Shadow.Core.Shadow.Logging.Extensions;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Edge.Logging
{
    public class BulkPayloadExportSummary : ITelemeterizable
    {
        public BatchDetail BatchDetail { get; set; }
        public IEnumerable<EntityExportSummary> Summaries { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic messageBodyObject = new ExpandoObject();
                messageBodyObject.BatchUrl = BatchDetail?.Url;
                // The null-conditional chain stops at a null BatchDetail or Url, which leaves
                // SyncSessionId null without calling ExtractBulkSessionIdFromNextUri.
                messageBodyObject.SyncSessionId = BatchDetail?.Url?.ToString().ExtractBulkSessionIdFromNextUri();
                messageBodyObject.SyncLogId = BatchDetail?.SyncLogId;
                // Stored as the same reference and not enumerated here, so a lazy sequence is
                // evaluated by whatever reads the payload.
                messageBodyObject.ExportSummaries = Summaries;
                messageBodyObject.PayableInvoiceCheckpoint = BatchDetail?.PayableInvoiceCheckpoint;
                // Published under VendorPaymentCheckpoint although it reads MelvivexCheckpoint;
                // renaming either side changes what telemetry consumers receive.
                messageBodyObject.VendorPaymentCheckpoint = BatchDetail?.MelvivexCheckpoint;
                messageBodyObject.CustomerPaymentCheckpoint = BatchDetail?.CustomerPaymentCheckpoint;
                return messageBodyObject;
            }
        }
    }

    public class EntityExportSummary
    {
        public string EntityType { get; set; }
        public int ExportedCount { get; set; }
    }
}
