/*
 * Processes an ERP sync response for entity type T1, whose queue rows are of type T2. It reads the
 * response records, writes a SyncResult row per record inside one transaction and runs the type's
 * updater stored procedure. It then archives the records to CSV and saves the request's artifacts.
 * A SqlException or ADOException during the database work is sent to telemetry and turned into a
 * flag instead of being rethrown, so the CSV export and artifact save still run after such an
 * error. Subclasses can hook in once per record before processing and once at the end.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using log4net;
using NHibernate;
using NHibernate.Criterion;
using Melvivex.Extensions;
using RalveVio.Core.CodeContracts;
using Melvivex.ContextData;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.Utilities;
using RalveVio.Core.Utility.Csv;
using Melvivex.Logging;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using RalveVio.Telemetry;
using Environment = System.Environment;

namespace Melvivex.Shadow.Dynamics.Handlers.ResponseHandlers
{
    public abstract class SyncToMelvivexResponseHandlerBase<T1,T2> : SyncResponseHandlerBase<T1>
        where T1 : ErpDomainBase, new()
        where T2 : OutQueueEntityBase
    {
        /// <summary>
        /// Upper bound on ids per IN list; for example, 1,234 successful refIds are processed in
        /// batches of 500, 500 and 234.
        /// </summary>
        public const int InClauseMax = 500;
        private readonly ICsvExport _csvExport;

        /// <summary>
        /// HQL bulk insert: one success row (Result 1, SyncErrorId 0) for each queue row in table
        /// {0} whose AccountingPackageId is in the bound id list. {0} is filled per T1 from
        /// SyncTypeToQueryTableDictionary.
        /// </summary>
        private const string QueueQueryTemplate = @"INSERT INTO SyncResult (SyncTypeCode, SyncRequestId, QueueId, Result, SyncErrorId) " +
                                                  @"SELECT :SyncTypeCode, :SyncRequestId, q.Id, 1, 0 FROM {0} q WHERE q.AccountingPackageId in (:Ids)";

        private readonly ILog _log;

        private readonly GpTelemetryPublisher _telemetryPublisher;
        private readonly ITimeProvider _timeProvider;
        private readonly IGPSessionFactory _gpSessionFactory;

        /// <summary>
        /// Only csvExport and timeProvider go through RequireNotNull. The logger is named after the
        /// concrete subclass, because GetType() runs on the derived instance.
        /// </summary>
        protected SyncToMelvivexResponseHandlerBase(ISyncAgentContext syncAgentContext, ISqlGPRepository sqlGpRepository, ICsvExport csvExport, ITimeProvider timeProvider, IGPConnectionContextData gpConnectionContextData, GpTelemetryPublisher telemetryPublisher, GPSettingsContext gpSettingsContext, IGPSessionFactory gpSessionFactory)
            : base(syncAgentContext, sqlGpRepository, gpSettingsContext, gpConnectionContextData)
        {
            _gpSessionFactory = gpSessionFactory;
            csvExport.RequireNotNull("csvExport");
            timeProvider.RequireNotNull("timeProvider");
            _csvExport = csvExport;
            _timeProvider = timeProvider;
            _telemetryPublisher = telemetryPublisher;
            _log = LogManager.GetLogger(GetType());
        }

        public string ExportResponseToCsvFile(IEnumerable<responseRecordsRecord> responseEntries, int syncRequestId)
        {
            // The file name comes from a resource template filled with the archive path, the
            // current time formatted "yyyyMMdd_hhmmss", the company database name, T1's file-name
            // label and the request id.
            var outputPath = string.Format(Resources.ExportToVpResultFileNameTemplate, GpContext.ArchivePath, _timeProvider.Now.ToString("yyyyMMdd_hhmmss"),
                GpConnectionContextData.CompanyDbName, new SyncRequestTypeToNameForFileDictionary()[typeof(T1)], syncRequestId);
            // An array input is used as is; any other sequence, such as the List passed by
            // HandleResponse, is copied with ToArray.
            var responseEntiesAsArray = (responseEntries as responseRecordsRecord[]) ?? responseEntries.ToArray();
            _csvExport.Export(responseEntiesAsArray, outputPath, "***No data processed.***");
            return outputPath;
        }


        /// <summary>
        /// Records are preprocessed before any database work, and the database steps share one
        /// transaction. The CSV export, artifact save and post-processing run after the try block,
        /// whether or not a SQL error was caught.
        /// </summary>
        public override void HandleResponse(XmlReader reader, int syncRequestId, string payload)
        {
            reader.RequireNotNull("reader");

            // A self-closing response element holds no records, so the method returns before
            // writing SyncResult rows, a CSV file or artifacts.
            if (reader.IsEmptyElement)
            {
                _log.InfoFormat("Response element {0} is empty.", reader.Name);
                return;
            }
            
            // The records are materialised into a list because they are enumerated several times
            // below and may be changed by the preprocessing hook.
            var responseResults = reader.GetSubtreeAsEnumerable<responseRecordsRecord>().ToList();
            // Pluralises the type name; for example, three records of a type named Invoice log "3
            // Invoices", and one logs "1 Invoice".
            _log.InfoFormat("Response contains {0} {1}{2}", responseResults.Count, typeof (T1).Name, responseResults.Count != 1 ? "s" : string.Empty);

            responseResults.ForEach(PreprocessResponseRecord);

            // The sync type code is looked up by T1's simple name. It tags every SyncResult row,
            // the stored procedure call and the saved artifacts.
            var syncType = new SyncEntityTypeDictionary()[typeof (T1).Name];
            
            // Stays false unless a SQL-side exception is caught; it is then passed to
            // SaveSyncRequestArtifacts.
            var fallbackToDefaultDsn = false;

            string outputPath;

            try
            {
                // The session uses the system DSN for the connection's company database with the
                // current GP user's credentials.
                using (var session = _gpSessionFactory.MakeSession(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser, GpContext.CurrentUserPassword))
                {
                    // Success inserts, failure inserts and the updater procedure commit together;
                    // disposing the transaction before Commit leaves none of them applied.
                    using (var tx = session.BeginTransaction())
                    {
                        //insert into queue table
                        var successRecordRefIds = responseResults.Where(x => x.result == responseRecordsRecordResult.imported || x.result == responseRecordsRecordResult.alreadyProcessed).Select(x => x.refId).ToList();

                        // With no successful records the loop body never runs, and no success rows
                        // are inserted.
                        for (int i = 0; i < successRecordRefIds.Count; i += InClauseMax)
                        {
                            //split ids into chunks of ~500 to make sure they don't exceed the Sql server limit for clause lists
                            var distinctIdChunk = successRecordRefIds.Skip(i).Take(InClauseMax).ToArray();

                            // The table name is formatted into the query text because HQL
                            // parameters bind values, not entity names.
                            var hqlQueueUpdate =
                                String.Format(QueueQueryTemplate,
                                              SyncTypeToQueryTableDictionary.Instance[typeof (T1)]);

                            var query = session.CreateQuery(hqlQueueUpdate);
                            query.SetString("SyncTypeCode", syncType);
                            query.SetInt32("SyncRequestId", syncRequestId);
                            // SetParameterList expands the chunk into the IN list placeholder
                            // :Ids.
                            query.SetParameterList("Ids", distinctIdChunk);
                            
                            // ExecuteUpdate runs the INSERT…SELECT as one bulk statement, without
                            // loading queue entities.
                            query.ExecuteUpdate();
                        }

                        // Failed records are grouped by refId, so repeats for one refId become one
                        // summary holding all their messages, and a null messages array adds
                        // nothing. For example, two failures for "A" with ["x"] and ["y"] give one
                        // summary with ["x","y"].
                        var failedRecords = responseResults.Where(x => x.result == responseRecordsRecordResult.failed).GroupBy(x => x.refId).Select(x => new FailedRecordSummary { RefId = x.Key, Messages = x.SelectMany(y => y.messages ?? new string[0]).ToList() }).ToList();

                        if (failedRecords.Any())
                        {
                            // Telemetry for the failed records is published before any failure row
                            // is written, while the transaction is still open.
                            _telemetryPublisher.PublishItemsErrorTelemetry("FailedRecordsException", null, failedRecords, "");

                            var failedRefIds = failedRecords.Select(z => z.RefId).ToList();
                            var failedIds = new List<T2>();
                            for (int i = 0; i < failedRefIds.Count; i += InClauseMax)
                            {
                                var failedIdChunk = failedRefIds.Skip(i).Take(InClauseMax).ToList();
                                // Queue rows are limited to this sync request; each chunk appends
                                // its matches to failedIds.
                                failedIds.AddRange(session.QueryOver<T2>().Where(x => x.SyncRequestId == syncRequestId).And(y => y.AccountingPackageId.IsIn(failedIdChunk)).List());
                            }

                            foreach (var failedRecord in failedIds)
                            {
                                var refId = failedRecord.AccountingPackageId;
                                // Grouping by refId guarantees at most one summary per refId.
                                // Several queue rows sharing a refId each get a failure row with
                                // the same text.
                                var failedRecordSummary = failedRecords.SingleOrDefault(x => x.RefId == refId);

                                if (failedRecordSummary != null)
                                {
                                    // The messages are joined with single spaces and passed
                                    // through TruncateWithEllipsis(4000) before being bound as
                                    // ErrorMessage.
                                    session.GetNamedQuery("InsertSyncResult")
                                           .SetParameter("SyncTypeCode", syncType)
                                           .SetParameter("SyncRequestID", syncRequestId)
                                           .SetParameter("QueueID", failedRecord.Id)
                                           .SetParameter("Result", false)
                                           .SetParameter("ErrorMessage",
                                                         failedRecordSummary.Messages != null ? string.Join(" ", failedRecordSummary.Messages.Select(z => z)).TruncateWithEllipsis(4000) : string.Empty)
                                           .ExecuteUpdate();
                                }
                            }
                        }

                        //now execute the SP
                        var sp = StoredProcedureNames.UpdatersByType[typeof (T1).Name];
                        // T1's updater procedure runs after all SyncResult rows for this request
                        // have been inserted, within the same transaction.
                        session.GetNamedQuery(sp)
                            .SetParameter("SyncRequestID", syncRequestId)
                            .SetParameter("SyncTypeCode", syncType)
                            .ExecuteUpdate();

                        // Nothing above becomes durable until this call succeeds.
                        tx.Commit();
                    }

                }

            }
            catch (Exception sql) when (sql is SqlException || sql is ADOException)
            {
                //something went wrong SQL side with the db operations, so export
                //what was found in the response to a file before cascading the exception.
                _telemetryPublisher.PublishErrorTelemetry("ProcessSyncResponseSqlException", sql, string.Format("sql exception occurred when processing sync response for request {0} and type {1}", syncRequestId, syncType));
                // The exception is not rethrown, so execution continues to the export with this
                // flag set. Other exception types skip the export and propagate.
                fallbackToDefaultDsn = true;
            }

            // Runs after a successful commit and after a caught SQL failure alike, so the parsed
            // response is archived either way.
            outputPath = ExportResponseToCsvFile(responseResults, syncRequestId);
            // Saves the CSV path and the fallback flag for this request, together with the current
            // user, the machine name and the sync type code.
            SqlGpRepository.SaveSyncRequestArtifacts(syncRequestId, GpContext.CurrentUser, Environment.MachineName, syncType, outputPath, fallbackToDefaultDsn);

            // Called last, after the artifacts are saved.
            PostProcessResponseRecords(syncType, syncRequestId);
        }

        /// <summary>
        /// No-op by default. It is called once per parsed record before any database work, so an
        /// override that changes a record's result or refId changes how that record is written.
        /// </summary>
        protected virtual void PreprocessResponseRecord(responseRecordsRecord record)
        {
        }

        /// <summary>
        /// No-op by default; overrides receive the same sync type code and request id used for the
        /// SyncResult rows.
        /// </summary>
        protected virtual void PostProcessResponseRecords(string syncTypeCode, int syncRequestId)
        {
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private static void SeedErrorRecords(List<responseRecordsRecord> records)
        {
            for (int i = 0; i < Math.Min(0, records.Count); i++)
            {
                records[i].result = responseRecordsRecordResult.failed;
                records[i].messages = new[] {string.Format("here is error message for type {0}, item {1}", typeof (T1).Name, i.ToString(System.Globalization.CultureInfo.InvariantCulture))};
            }
        }
    }
}
