/*
 * Posts staged payable check rows to Dynamics GP as payment history, and archives each staged row
 * along with a sync result. ProcessValidatedRecords can validate the queue in GP first. It then
 * loads the verified rows for a sync request and passes them to ProcessRecords, which turns them
 * into one in-process check per distinct check key. Checks that failed validation are archived at
 * once. The rest share one daily batch, and ProcessRecord posts each of them as a header plus a
 * payment application before archiving it. When the run is not a sync to GP, every check is
 * archived as successful and nothing is posted.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using Melvivex.Api;
using Melvivex.ContextData;
using Melvivex.Extensions;
using Melvivex.Logging;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using RalveVio.Core.Utility;
using RalveVio.Core.Utility.Csv;
using static Melvivex.Shadow.Dynamics.Processors.ImporterTypes.InProcessPaymentHistory;

namespace Melvivex.Shadow.Dynamics.Processors
{
    /// <summary>
    /// Works on GPPayableCheck staging rows; the session factory, GP context and SQL repository it
    /// uses come from PayloadProcessor.
    /// </summary>
    public class PaymentHistoryProcessor : PayloadProcessor<GPPayableCheck>
    {
        /// <summary>
        /// Gets payment numbers, inserts headers and creates the batch header in GP.
        /// </summary>
        private readonly IDynamicsGPRepository _dynamicsGpRepository;
        /// <summary>
        /// Loads staged rows by predicate inside a session the caller supplies.
        /// </summary>
        private readonly IErpDomainBaseRepository _domainBaseRepository;
        private readonly GpTelemetryPublisher _telemetryPublisher;

        public PaymentHistoryProcessor(ISqlGPRepository sqlGpRepository, IErpDomainBaseRepository domainBaseRepository, IGPSessionFactory gpSessionFactory, IDynamicsGPRepository dynamicsGpRepository, ISyncAgentContext syncAgentContext, ICsvExport csvExport, GpTelemetryPublisher telemetryPublisher, ITimeProvider timeProvider, IGPConnectionContextData gpConnectionContextData, GPSettingsContext gpSettingsContext)
            : base(sqlGpRepository, gpSessionFactory, csvExport, syncAgentContext, timeProvider, gpConnectionContextData, gpSettingsContext)
        {
            // Only dynamicsGpRepository is checked here; the other dependencies are stored or
            // handed to the base as given.
            dynamicsGpRepository.RequireNotNull(nameof(dynamicsGpRepository));

            _domainBaseRepository = domainBaseRepository;
            _dynamicsGpRepository = dynamicsGpRepository;
            _telemetryPublisher = telemetryPublisher;
        }

        /// <summary>
        /// Aggregates the per-check results: IsSuccess needs every check to succeed, while
        /// IsProcessSuccess is only broken by a failure that is not a data error.
        /// </summary>
        protected override ProcessFromMelvivexResult ProcessValidatedRecords(int syncRequestId, bool isSyncToGp)
        {
            var result = new ProcessFromMelvivexResult();

            if (isSyncToGp)
            {
                // Validation runs only when syncing to GP, because the checks' validity flags are
                // only read in that mode.
                ValidateRecordsInGP();
            }

            // Get queued records that were marked valid
            var records = SqlGpRepository.QueryVerifiedPaymentHistoryQueue(syncRequestId).ToList();

            var processResults = ProcessRecords(records, syncRequestId, isSyncToGp).ToList();

            result.IsSuccess = processResults.All(x => x.IsSuccess);
            // Example: two checks, one failed with IsDataError true and one succeeded, give
            // IsSuccess false but IsProcessSuccess true.
            result.IsProcessSuccess = !processResults.Any(x => !x.IsDataError && !x.IsSuccess);
            result.SyncRequestId = syncRequestId;
            result.Results = processResults;

            return result;
        }

        protected override IEnumerable<GPPayableCheck> RetrieveNewEntryFromQueue(int syncRequestId)
        {
            // Runs the same verified-queue query as ProcessValidatedRecords and materializes it.
            return SqlGpRepository.QueryVerifiedPaymentHistoryQueue(syncRequestId).ToList();
        }

        /// <summary>
        /// Writes one sync result per staged row, then moves the check's detail rows to the
        /// archive. Both steps run in a new session and transaction, so they commit together or not
        /// at all.
        /// </summary>
        private void ArchivePaymentHistoryRecord(int syncRequestId, IList<GPPayableCheck> payableChecks, string syncType, string checkNumber, bool isSuccess, string message)
        {
            using (var session = GPSessionFactory.MakeSession(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser, GpContext.CurrentUserPassword))
            using (var tx = session.BeginTransaction())
            {
                foreach (var item in payableChecks)
                {
                    // On success every row is given the passed message. On failure each row is
                    // given its own ReasonInvalid instead.
                    var resultMessage = isSuccess ? message : item.ReasonInvalid;

                    var insertQuery = session.GetNamedQuery("InsertSyncResult");
                    insertQuery.SetParameter("SyncTypeCode", syncType);
                    // Each result row takes the row's own SyncRequestId and queue Id, while the
                    // move below uses the syncRequestId argument and the check number.
                    insertQuery.SetParameter("SyncRequestID", item.SyncRequestId);
                    insertQuery.SetParameter("QueueID", item.Id);
                    insertQuery.SetParameter("Result", isSuccess);
                    insertQuery.SetParameter("ErrorMessage", resultMessage);
                    insertQuery.ExecuteUpdate();
                }

                var moveQuery = session.GetNamedQuery("ArchiveInPayableCheckDetail");
                moveQuery.SetParameter("SyncRequestID", syncRequestId);
                moveQuery.SetParameter("SyncTypeCode", syncType);
                moveQuery.SetParameter("CheckNumber", checkNumber);
                moveQuery.ExecuteUpdate();

                tx.Commit();
            }
        }

        /// <summary>
        /// Posts one check into the batch. The steps are: get a voucher number, stamp it and the
        /// batch on the valid staged rows, insert the header, insert the payment application, and
        /// archive. Each failure path sets result to failed with a message and archives the check
        /// as failed.
        /// </summary>
        private void ProcessRecord(ImporterTypes.InProcessPaymentHistory record, GPProcessPaymentHistoryResult result, string batchName)
        {
            try
            {
                // Attempt to retrieve a payment doc number using the batch.
                record.CheckVoucherNumber = _dynamicsGpRepository.QueryNextPaymentNumberFromGP(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser, GpContext.CurrentUserPassword, batchName);
                // Without a voucher number, neither the header nor the application can be written,
                // so the check is archived as failed before any GP insert.
                if (string.IsNullOrEmpty(record.CheckVoucherNumber))
                {
                    result.IsSuccess = false;
                    result.CheckErrorMessage = $"Failed to create Next payment number for batch {batchName}";

                    ArchiveFailedPaymentHistoryRecord(record, result);

                    return;
                }

                // Update the HoldCheck record with the newly created Check Voucher Number
                IList<GPPayableCheck> payableChecks;
                using (var session = GPSessionFactory.MakeSession(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser, GpContext.CurrentUserPassword))
                using (var tx = session.BeginTransaction())
                {
                    // Only rows with a valid remittance are loaded. This same list is what the
                    // success and header-failure paths below archive.
                    payableChecks = _domainBaseRepository.QueryOver<GPPayableCheck>(
                        session,
                        x => x.CheckNumber == record.CheckNumber && x.SyncRequestId == record.SyncRequestId && x.IsValidRemittance);

                    foreach (var item in payableChecks)
                    {
                        item.BatchId = record.BatchName;
                        item.CheckVoucherNumber = record.CheckVoucherNumber;
                        session.Update(item);
                    }


                    // This commit happens before the header insert, so the batch and voucher
                    // values stay on the rows even if a later step fails.
                    tx.Commit();
                }

                // Insert header in PMTrxMstr
                // Insert a single record into the PMTrxMstr (Payables Transaction Work File)
                var insertHeaderResult = _dynamicsGpRepository.InsertPaymentHistoryHeader(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser, GpContext.CurrentUserPassword, record);
                if (insertHeaderResult.Success)
                {
                    // Cleared when the application insert throws, so the same check is not
                    // archived a second time as successful.
                    var archive = true;
                    using (var session = GPSessionFactory.MakeSession(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser, GpContext.CurrentUserPassword))
                    {
                        try
                        {
                            // Insert details in PMTrxDist
                            var query = session.GetNamedQuery("InsertPaymentApplication");
                            query.SetParameter("SysDbName", GpContext.SystemDbName);
                            // The user written to GP is the signed-in application user, not the GP
                            // login used for the session.
                            query.SetParameter("VPUserID", MelvivexContext.Instance.SignedInUser);
                            query.SetParameter("BatchID", record.BatchName);
                            query.SetParameter("PaymentVoucherNumber", record.CheckVoucherNumber);
                            // This session has no explicit transaction, unlike the staging update
                            // above.
                            query.ExecuteUpdate();
                        }
                        catch (Exception ex) when (ex is SqlException || ex is ADOException)
                        {
                            _telemetryPublisher.PublishErrorTelemetry("ProcessPaymentHistoryRecordSqlException", ex, "");
                            archive = false;
                            result.IsSuccess = false;
                            result.CheckErrorMessage = "Exception thrown inserting detail record: " + ex.Message;
                            // Applications failed, so the staged rows are archived with the SQL
                            // error and archiving as successful is skipped. The result object is
                            // marked failed here.
                            ArchivePaymentHistoryRecord(record.SyncRequestId, payableChecks, SupportedSyncType, record.CheckNumber, false, ex.Message);
                        }
                    }

                    if (archive)
                    {
                        ArchivePaymentHistoryRecord(record.SyncRequestId, payableChecks, SupportedSyncType, record.CheckNumber, true, string.Empty);
                    }
                }
                else
                {
                    result.IsSuccess = false;
                    result.CheckErrorMessage = insertHeaderResult.Message;
                    ArchivePaymentHistoryRecord(record.SyncRequestId, payableChecks, SupportedSyncType, record.CheckNumber, false, insertHeaderResult.Message);
                }
            }
            catch (Exception ex) when (ex is SqlException || ex is ADOException)
            {
                // Catches SQL and NHibernate errors from the voucher lookup, the staging update,
                // the header insert and the archive calls. Other exception types propagate to the
                // caller.
                _telemetryPublisher.PublishErrorTelemetry("ProcessPaymentHistoryRecordSqlException", ex, "");
                result.IsSuccess = false;
                result.CheckErrorMessage = "Exception thrown inserting detail record: " + ex.Message;

                // ArchiveFailedPaymentHistoryRecord reloads the rows for this check without the
                // remittance filter, so every staged row of the check is archived.
                ArchiveFailedPaymentHistoryRecord(record, result);
            }
        }

        /// <summary>
        /// Used when no filtered row list is at hand; it archives every staged row for the check
        /// number and sync request as failed.
        /// </summary>
        private void ArchiveFailedPaymentHistoryRecord(ImporterTypes.InProcessPaymentHistory record, GPProcessPaymentHistoryResult result)
        {
            IList<GPPayableCheck> payableChecks;
            // Retrieve the list of records in the GP Staging table for the CheckNumber
            using (var session = GPSessionFactory.MakeSession(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser, GpContext.CurrentUserPassword))
            {
                // The read uses a session with no transaction, and the session is disposed before
                // the archive opens its own.
                payableChecks = session.QueryOver<GPPayableCheck>()
                    .Where(x => x.CheckNumber == record.CheckNumber && x.SyncRequestId == record.SyncRequestId)
                    .List();
            }

            ArchivePaymentHistoryRecord(record.SyncRequestId, payableChecks, SupportedSyncType, record.CheckNumber, false, result.CheckErrorMessage);
        }

        /// <summary>
        /// Returns one result per grouped check. Every result object is also updated in place by
        /// the batch and posting steps below.
        /// </summary>
        private IEnumerable<GPProcessPaymentHistoryResult> ProcessRecords(List<GPPayableCheck> records, int syncRequestId, bool isSyncToGp)
        {
            // If there are no records, return a single successful result.
            if (records == null || !records.Any())
            {
                // One successful result with no vendor or check number, so an empty queue counts
                // as success upstream.
                return new[] { new GPProcessPaymentHistoryResult { IsSuccess = true } };
            }

            // Group the records by Check Number as we are going to create separate sets that create a single PMTrxMstr and potentially multiple PMTrxDist records.
            var inProcessCheckRecords = records.GroupBy(x => new { x.RefId, VendorId = x.ERPVendorId, x.CheckNumber, x.CheckAmount, x.CheckDate, x.BankAccountId, x.Currency })
                .Select(y => new
                {
                    record = new ImporterTypes.InProcessPaymentHistory
                    {
                        SyncRequestId = syncRequestId,
                        VendorId = y.Key.VendorId,
                        CheckNumber = y.Key.CheckNumber,
                        CheckAmount = y.Key.CheckAmount,
                        CheckDate = y.Key.CheckDate ?? DateTime.MinValue,
                        BankAccountId = y.Key.BankAccountId,
                        Currency = y.Key.Currency,
                        ApplyToLineItems = y.Select(z => new ApplyToLineItem
                        {
                            DocumentNumber = z.LineApplyToDocumentNumber,
                            DocumentType = z.LineDocumentType,
                            Discount = z.LineDiscountTaken,
                            Amount = z.LineApplyToAmount,
                            Ten99Amount = z.Line1099Amount,
                            VoucherNumber = z.LineApplyToVoucher
                        }).ToList()
                    },
                    result = new GPProcessPaymentHistoryResult
                    {
                        SyncRequestId = syncRequestId,
                        IsSuccess = !isSyncToGp || y.All(z => z.IsValidPayment),
                        IsDataError = !isSyncToGp || !y.All(z => z.IsValidRemittance),
                        VendorId = y.Key.VendorId,
                        CheckNo = y.Key.CheckNumber,
                        Messages = !isSyncToGp ? null : y.Where(z => !z.IsValidRemittance).Select(z => new GPProcessPaymentHistoryResult.LineMessage
                        {
                            PayableId = z.LineApplyToDocumentNumber,
                            Details = new List<string> { z.ReasonInvalid }
                        }).ToList()
                    }
                }).ToList();


            if (!isSyncToGp)
            {
                // Every check is archived as successful with an empty message, and no GP batch or
                // voucher is created.
                ArchivePaymentHistoryRecords(inProcessCheckRecords.Select(x => x.record).ToList(), true, string.Empty);

                return inProcessCheckRecords.Select(x => x.result).ToList();
            }

            // Find and archive any failed records.
            if (inProcessCheckRecords.Any(x => !x.result.IsSuccess))
            {
                // These checks keep their validation results. Each archived row carries its own
                // ReasonInvalid.
                var failedRecords = inProcessCheckRecords.Where(x => !x.result.IsSuccess).Select(x => x.record).ToList();

                ArchivePaymentHistoryRecords(failedRecords, false, string.Empty);
            }

            // True when at least one check group is still marked successful, meaning there is work
            // to post. It is false only when every group has already failed.
            var hasSuccessfulRecords = inProcessCheckRecords.Any(x => x.result.IsSuccess);

            // Create the batch to process the records with if needed
            var batchIsValid = false;
            // Built from the local date as month, day and two-digit year, so every run on the same
            // calendar day uses the same batch name.
            var batchName = ("VP_PMTMDE" + DateTime.Now.ToString("MMddyy"));
            if (hasSuccessfulRecords)
            {
                // The whole daily batch is created against the bank account of the first check
                // group that is still successful. Other groups are not compared
                // against it.
                var bankAccountId = inProcessCheckRecords.First(x => x.result.IsSuccess).record.BankAccountId;
                // No batch is attempted when no check succeeded, so batchIsValid stays false and
                // the else branch runs on an empty list.
                batchIsValid = _dynamicsGpRepository.CreateBatchHeaderRecordForPaymentHistory(batchName, bankAccountId);
            }

            if (batchIsValid)
            {
                //For the valid records, set the BatchId so we can perform the calculation on the batch totals
                inProcessCheckRecords.Where(x => x.result.IsSuccess).ForEach(x => x.record.BatchName = batchName);
                // Checks are posted one at a time. A failure in one sets only that check's result,
                // and the loop carries on with the next.
                inProcessCheckRecords.Where(x => x.result.IsSuccess).ForEach(x => ProcessRecord(x.record, x.result, batchName));
            }
            else
            {
                var processErrorMessage = $"Failed to create batch {batchName}";
                // These are the checks still marked successful. When none are left, the list is
                // empty and the archive call commits nothing.
                var unbatchedRecords = inProcessCheckRecords.Where(x => x.result.IsSuccess).ToList();
                unbatchedRecords.ForEach(x =>
                {
                    x.result.IsSuccess = false;
                    x.result.CheckErrorMessage = processErrorMessage;
                });

                ArchivePaymentHistoryRecords(unbatchedRecords.Select(x => x.record).ToList(), false, processErrorMessage);
            }


            // Returned as a lazy projection over the materialized list; the caller's ToList reads
            // the already-updated results.
            return inProcessCheckRecords.Select(x => x.result);
        }


        /// <summary>
        /// Archives several checks with one outcome and message. The staged rows for each check are
        /// read through this session, by check number and sync request with no validity filter.
        /// </summary>
        private void ArchivePaymentHistoryRecords(List<ImporterTypes.InProcessPaymentHistory> failedChecks, bool isSuccess, string processMessage)
        {
            //We want to be efficient and do this all in the same session/tx
            using (var session = GPSessionFactory.MakeSession(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser, GpContext.CurrentUserPassword))
            using (var tx = session.BeginTransaction())
            {
                foreach (var failedCheck in failedChecks)
                {
                    // Retrieve the list of records in the GP Staging table for the CheckNumber
                    IList<GPPayableCheck> payableChecks = _domainBaseRepository.QueryOver<GPPayableCheck>(
                        session,
                        x => x.CheckNumber == failedCheck.CheckNumber && x.SyncRequestId == failedCheck.SyncRequestId);

                    // Each check's result inserts and move commit in the separate session that
                    // ArchivePaymentHistoryRecord opens.
                    ArchivePaymentHistoryRecord(failedCheck.SyncRequestId, payableChecks, SupportedSyncType, failedCheck.CheckNumber, isSuccess, processMessage);
                }

                // By this point the only work left in this transaction is the reads above.
                tx.Commit();
            }
        }

        private void ValidateRecordsInGP()
        {
            // Delegates validation of the staged GPPayableCheck queue to the SQL repository;
            // ProcessValidatedRecords calls it only when syncing to GP.
            SqlGpRepository.ValidateFromMelvivexRecord<GPPayableCheck>();
        }

    }

}
