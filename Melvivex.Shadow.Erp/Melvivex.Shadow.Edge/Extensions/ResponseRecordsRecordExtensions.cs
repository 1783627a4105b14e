/*
 * Condenses per-record import results into counts per outcome for a single entity type, for use in
 * a logging summary.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Edge.Logging;
using Melvivex.Shadow.Edge.Xml;

namespace Melvivex.Shadow.Edge.Extensions
{
    public static class ResponseRecordsRecordExtensions
    {
        public static EntityImportSummary GetSummary(this IEnumerable<responseRecordsRecord> responseRecords, string entityType)
        {
            if (responseRecords == null)
            {
                return null;
            }
            // Each count enumerates the sequence separately, three passes in all; results other
            // than the three counted values fall into no count. A null sequence gives null, not a
            // zero summary.
            return new EntityImportSummary()
            {
                AlreadyProcessedCount = responseRecords.Count(x => x.result == responseRecordsRecordResult.alreadyProcessed),
                FailedCount = responseRecords.Count(x => x.result == responseRecordsRecordResult.failed),
                SucceededCount = responseRecords.Count(x => x.result == responseRecordsRecordResult.imported),
                EntityType = entityType
            };
        }
    }
}
