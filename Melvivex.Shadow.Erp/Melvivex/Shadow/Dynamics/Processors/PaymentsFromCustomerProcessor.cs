/*
 * Turns queued customer payment rows for one sync request into receivable payments in Dynamics GP
 * and archives every row with a per-row sync result. Queue rows are grouped into one payment per
 * distinct set of header fields, and each group carries its rows, a result object and an
 * in-process payment record. When syncing to GP, the valid payments share one batch named by the
 * day; each then gets a payment number, a header insert and one taRMApply call per valid
 * remittance line. Each path through a group that ends processing archives its rows.
 */
using NHibernate;
using NHibernate.Linq;
using Melvivex.Logging;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.Processors.ImporterTypes;
using RalveVio.Core;
using RalveVio.Core.Utility.Csv;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Melvivex.Extensions;
using Melvivex.ContextData;

namespace Melvivex.Shadow.Dynamics.Processors
{
    public class PaymentsFromCustomerProcessor :
        PayloadProcessor<GPPaymentFromCustomer>
    {
        /// <summary>
        /// Repository used for the GP-side writes: the next payment number, the payment header
        /// insert and the batch header.
        /// </summary>
        private readonly IDynamicsGPRepository _dynamicsGPRepository;

        /// <summary>
        /// Publishes SQL and ADO exceptions caught while numbering payments or applying
        /// remittances.
        /// </summary>
        private readonly GpTelemetryPublisher _telemetryPublisher;

        /// <summary>
        /// Only dynamicsGpRepository is null-checked here; the other dependencies go straight to
        /// the base class or into fields.
        /// </summary>
        public PaymentsFromCustomerProcessor(ISqlGPRepository sqlGpRepository
                                        , IGPSessionFactory gpSessionFactory
                                        , IDynamicsGPRepository dynamicsGpRepository
                                        , ISyncAgentContext syncAgentContext
                                        , ICsvExport csvExport
                                        , ITimeProvider timeProvider
                                        , GpTelemetryPublisher telemetryPublisher
                                        , IGPConnectionContextData gpConnectionContextData
                                        , GPSettingsContext gpSettingsContext
            ) : base(sqlGpRepository, gpSessionFactory, csvExport, syncAgentContext, timeProvider, gpConnectionContextData, gpSettingsContext)
        {
            dynamicsGpRepository.RequireNotNull(nameof(dynamicsGpRepository));

            _telemetryPublisher = telemetryPublisher;

            _dynamicsGPRepository = dynamicsGpRepository;
        }

        /// <summary>
        /// Entry point for a sync request: validates when pushing to GP, reads the verified queue,
        /// processes it, and folds the per-payment results into one outcome.
        /// </summary>
        protected override ProcessFromMelvivexResult ProcessValidatedRecords(int syncRequestId, bool isSyncToGp)
        {
            var result = new ProcessFromMelvivexResult();
            // Validation runs only for a sync to GP, and before the queue is read.
            if (isSyncToGp)
                SqlGpRepository.ValidateFromMelvivexRecord<GPPaymentFromCustomer>();
            var records = (SqlGpRepository.QueryVerifiedPaymentFromCustomerQueue(syncRequestId)).ToList();
            var processResults = ProcessRecords(records, syncRequestId, isSyncToGp).ToList();
            // IsSuccess needs every payment to have succeeded, while IsProcessSuccess fails only
            // on a failure that is not a data error. Example: results [success, failed with
            // IsDataError] give IsSuccess false and IsProcessSuccess true.
            result.IsSuccess = processResults.All(x => x.IsSuccess);
            result.IsProcessSuccess = !processResults.Any(x => !x.IsDataError && !x.IsSuccess);
            result.SyncRequestId = syncRequestId;
            result.Results = processResults;
            return result;
        }

        /// <summary>
        /// Reads the same verified queue query as ProcessValidatedRecords, materialized into a
        /// list.
        /// </summary>
        protected override IEnumerable<GPPaymentFromCustomer> RetrieveNewEntryFromQueue(int syncRequestId)
        {
            return SqlGpRepository.QueryVerifiedPaymentFromCustomerQueue(syncRequestId).ToList();
        }

        /// <summary>
        /// Writes one sync result per queue row of the payment (the rows grouped into it), and
        /// archives each of those rows by its queue id. Both happen in one transaction, so the
        /// results and the archive are committed together.
        /// </summary>
        private void ArchivePaymentsFromCustomerHistoryRecord(
            string syncType,
            IEnumerable<GPPaymentFromCustomer> results,
            bool isSuccess,
            string message)
        {
            // Opens its own session and transaction, so every call commits on its own, independent
            // of any transaction the caller holds.
            using (var session = GPSessionFactory.MakeSession(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser,
           GpContext.CurrentUserPassword))
            {
                using (var transaction = session.BeginTransaction())
                {
                    foreach (var result in results)
                    {
                        // On failure each row stores its own ReasonInvalid, and the message
                        // argument is not used; on success every row gets the same message.
                        var resultMessage = isSuccess ? message : result.ReasonInvalid;
                        session.GetNamedQuery("InsertSyncResult")
                            .SetParameter("SyncTypeCode", syncType)
                            .SetParameter("SyncRequestID", result.SyncRequestId)
                            .SetParameter("QueueID", result.Id)
                            .SetParameter("Result", isSuccess && result.IsValidRemittance)
                            .SetParameter("ErrorMessage", resultMessage)
                            .ExecuteUpdate();
                        session.GetNamedQuery("ArchiveInPaymentsFromCustomer")
                            .SetParameter("SyncRequestID", result.SyncRequestId)
                            .SetParameter("SyncTypeCode", syncType)
                            .SetParameter("PaymentFromCustomerId", result.Id)
                            .ExecuteUpdate();
                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Pushes one grouped payment to GP in three steps: assign a payment number, insert the
        /// header, apply each remittance line. Every failure that ends the method archives the
        /// group's rows, and so does normal completion.
        /// </summary>
        private void ProcessRecord(InProcessPaymentFromCustomer record, IList<GPPaymentFromCustomer> rows, GPProcessPaymentsFromCustomerResult result, string batchName)
        {
            // SetNextPaymentNumberForPaymentRecord archives the rows itself when it fails, so only
            // returning is needed here.
            if (!SetNextPaymentNumberForPaymentRecord(record, rows, result, batchName))
                return;

            // The header insert needs PaymentDocumentNumber and BatchName already set on the
            // record by the earlier steps.
            var insertedRecord = _dynamicsGPRepository.InsertPaymentsFromCustomerHeader(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser, GpContext.CurrentUserPassword, record);
            if (!insertedRecord.Success)
            {
                result.IsSuccess = false;
                result.PaymentErrorMessage = insertedRecord.Message;
                // The header was not inserted, so no remittance is applied and the rows are
                // archived as failed.
                ArchivePaymentsFromCustomerHistoryRecord(SupportedSyncType, rows, false, insertedRecord.Message);
                return;
            }

            using (var session = GPSessionFactory.MakeSession(
                GpContext.SystemSqlDsn,
                GpConnectionContextData.CompanyDbName,
                GpContext.CurrentUser,
                GpContext.CurrentUserPassword))
            {
                // Each remittance item is applied by its own stored procedure call. A non-zero
                // error state marks the payment failed but the loop goes on with the remaining
                // items; a SQL or ADO exception archives the rows and stops at once.
                foreach (var item in record.ApplyToRemittanceItems)
                {
                    try
                    {
                        using (System.Data.IDbCommand command = session.Connection.CreateCommand())
                        {
                            command.CommandText = "taRMApply";
                            command.CommandType = System.Data.CommandType.StoredProcedure;
                            command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@I_vAPTODCNM" /*vAPTODCNM*/, item.InvoiceNumber));
                            // Each item is applied against the payment number set on the record by
                            // SetNextPaymentNumberForPaymentRecord.
                            command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@I_vAPFRDCNM" /*vAPFRDCNM*/, record.PaymentDocumentNumber));
                            command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@I_vAPPTOAMT" /*vAPPTOAMT*/, item.PaidAmount));
                            command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@I_vAPFRDCTY" /*vAPFRDCTY*/, (object)9));
                            command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@I_vAPTODCTY" /*vAPTODCTY*/, (object)1));
                            command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@I_vDISTKNAM" /*vDISTKNAM*/, item.DiscountAmount));
                            command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@I_vWROFAMNT" /*vWROFAMNT*/, SqlDbType.BigInt));
                            command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@I_vAPPLYDATE" /*vAPPLYDATE*/, record.PaymentDate));
                            command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@I_vGLPOSTDT" /*vGLPOSTDT*/, record.PaymentDate));

                            // The procedure reports errors through these two output parameters
                            // instead of by throwing, so both are read after execution.
                            var errorPrarm = new System.Data.SqlClient.SqlParameter("@O_iErrorState" /*O_iErrorState*/, SqlDbType.Int)
                            { Direction = ParameterDirection.Output };
                            var outErrorPrarm = new System.Data.SqlClient.SqlParameter("@oErrString" /*oErrString*/, SqlDbType.VarChar, 2000)
                            { Direction = ParameterDirection.Output };

                            command.Parameters.Add(errorPrarm);
                            command.Parameters.Add(outErrorPrarm);
                            command.ExecuteNonQuery();

                            // Output values are only filled in after ExecuteNonQuery returns.
                            var errorState = (int)errorPrarm.Value;
                            if (errorState != 0)
                            {
                                var outErrorMessage = outErrorPrarm.Value ?? string.Empty;
                                result.IsSuccess = false;
                                // The line message keeps the invoice number and linked invoice id
                                // so the failure can be traced to its remittance line.
                                result.Messages.Add(new GPProcessPaymentsFromCustomerResult.LineMessage
                                {
                                    RemittanceInvoiceNumber = item.InvoiceNumber,
                                    RemittanceLinkedInvoiceRefId = item.LinkedInvoiceRefId,
                                    Details = new List<string>
                                    {
                                        $"Failed to insert remittance item {item.InvoiceNumber}, amount: {item.PaidAmount}, " +
                                        $" error state: {errorState}, error string: {outErrorMessage}"
                                    }
                                });
                            }
                        }
                    }
                    catch (Exception ex) when (ex is SqlException || ex is ADOException)
                    {
                        _telemetryPublisher.PublishErrorTelemetry("ProcessCustomerPaymentRecordSqlException", ex);
                        result.IsSuccess = false;
                        // Returning here skips the final archive call, so the rows are archived
                        // once, as failed.
                        ArchivePaymentsFromCustomerHistoryRecord(SupportedSyncType, rows, false, ex.Message);
                        return;
                    }
                }
            }

            // Archives the rows as failed if any remittance apply returned a non-zero error state,
            // otherwise as successful with an empty message.
            ArchivePaymentsFromCustomerHistoryRecord(SupportedSyncType, rows, result.IsSuccess, string.Empty);
        }

        /// <summary>
        /// Gets the next receivable payment number for the batch, stores it on the record, and
        /// writes the batch name and payment number back to the valid remittance rows in one
        /// transaction. Returns false after archiving the rows when no number comes back or a SQL
        /// or ADO exception is thrown.
        /// </summary>
        private bool SetNextPaymentNumberForPaymentRecord(InProcessPaymentFromCustomer record, IList<GPPaymentFromCustomer> rows, GPProcessPaymentsFromCustomerResult result, string batchName)
        {
            try
            {
                record.PaymentDocumentNumber = _dynamicsGPRepository.QueryNextReceivablePaymentNumberFromGP(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser, GpContext.CurrentUserPassword, batchName);
                // A null or empty number means GP could not issue one, and the payment cannot go
                // on without it.
                if (string.IsNullOrEmpty(record.PaymentDocumentNumber))
                {
                    result.IsSuccess = false;
                    result.PaymentErrorMessage = $"Failed to create Next Recevivable payment number for batch {batchName}";
                    ArchivePaymentsFromCustomerHistoryRecord(SupportedSyncType, rows, false, result.PaymentErrorMessage);
                    return false;
                }

                // Only valid remittance rows get the batch and payment number written back;
                // invalid rows keep their values. The filter is lazy and runs inside the
                // transaction.
                var paymentFromCustomers = rows.Where(x => x.IsValidRemittance);
                using (var session = GPSessionFactory.MakeSession(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser, GpContext.CurrentUserPassword))
                {
                    using (var trans = session.BeginTransaction())
                    {
                        foreach (var paymentFromCustomer in paymentFromCustomers)
                        {
                            // ProcessRecords set record.BatchName to the day's batch name before
                            // this call, so rows get the same batch as the header.
                            paymentFromCustomer.BatchId = record.BatchName;
                            paymentFromCustomer.PaymentDocumentNumber = record.PaymentDocumentNumber;
                            session.Update(paymentFromCustomer);
                        }
                        trans.Commit();
                    }
                }
            }
            catch (Exception ex) when (ex is SqlException || ex is ADOException)
            {
                _telemetryPublisher.PublishErrorTelemetry("SetNextPaymentNumberSqlException", ex);
                result.IsSuccess = false;
                result.PaymentErrorMessage = "Exception thrown inserting detail record: " + ex.Message;
                ArchivePaymentsFromCustomerHistoryRecord(SupportedSyncType, rows, false, result.PaymentErrorMessage);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Groups queue rows into payments and decides which ones reach GP. Without a sync to GP
        /// all groups are archived as successful. Otherwise groups with an invalid payment row are
        /// archived as failed, a batch is created for the rest, and each remaining group goes
        /// through ProcessRecord, or all of them fail together if the batch was not created.
        /// </summary>
        private IEnumerable<GPProcessPaymentsFromCustomerResult> ProcessRecords(List<GPPaymentFromCustomer> records, int syncRequestId, bool isSyncToGp)
        {
            // An empty or null queue yields one successful result, so the caller reports success
            // with nothing processed.
            if (records == null || !records.Any())
                return new[] { new GPProcessPaymentsFromCustomerResult() { IsSuccess = true } };

            // Rows sharing all these header fields form one payment with several remittance lines.
            // Example: three rows with identical header fields, two with valid remittances and one
            // without, make one group with two apply items and one line message, and IsDataError
            // is true.
            var paymentFromCustomerRecords = records
                .GroupBy(x => new
                {
                    x.BankAccountRefId,
                    x.BankAccountName,
                    x.MelvivexId,
                    x.CustomerCompanyName,
                    x.CustomerRefId,
                    x.ReferenceNumber,
                    x.PaymentMethodType,
                    x.PaymentDate,
                    x.PaymentAmount,
                    x.CurrencyCode,
                    x.BatchId,
                })
                .Select(y => new
                {
                    rows = y.ToList(),
                    result = new GPProcessPaymentsFromCustomerResult
                    {
                        SyncRequestId = syncRequestId,
                        IsSuccess = !isSyncToGp || y.All(z => z.IsValidPayment),
                        IsDataError = !isSyncToGp || !y.All(z => z.IsValidRemittance),
                        CustomerRefId = y.Key.CustomerRefId,
                        Messages = isSyncToGp ?
                            y.Where(z => !z.IsValidRemittance)
                            .Select(z => new GPProcessPaymentsFromCustomerResult.LineMessage
                            {
                                RemittanceLinkedInvoiceRefId = z.RemitLinkedInvoiceRefId,
                                RemittanceInvoiceNumber = z.RemitInvoiceNumber,
                                Details = new List<string>{ z.ReasonInvalid }
                            })
                            .ToList() : new List<GPProcessPaymentsFromCustomerResult.LineMessage>()
                    },
                    record = new InProcessPaymentFromCustomer
                    {
                        SyncRequestId = syncRequestId,
                        CustomerRefId = y.Key.CustomerRefId,
                        BatchName = y.Key.BatchId,
                        PaymentDate = y.Key.PaymentDate ?? DateTime.MinValue,
                        ReferenceNumber = y.Key.ReferenceNumber,
                        BankAccountRefId = y.Key.BankAccountRefId,
                        BankAccountName = y.Key.BankAccountName,
                        PaymentMethodType = y.Key.PaymentMethodType,
                        PaymentAmount = y.Key.PaymentAmount,
                        CurrencyCode = y.Key.CurrencyCode,
                        ApplyToRemittanceItems = y.Where(x => x.IsValidRemittance)
                                                .Select(z => new InProcessPaymentFromCustomer.ApplyToRemittanceItem
                                                {
                                                    PaidAmount = z.RemitPaidAmount,
                                                    DiscountAmount = z.RemitDiscountAmount,
                                                    LinkedInvoiceRefId = z.RemitLinkedInvoiceRefId,
                                                    InvoiceNumber = z.RemitInvoiceNumber,
                                                    Memo = z.RemitMemo,
                                                })
                                                .ToList(),
                    }
                })
                .ToList();

            if (!isSyncToGp)
            {
                // Without a sync to GP nothing is sent to GP, and all rows are archived as
                // successful with an empty message.
                ArchivePaymentsFromCustomerRecords(paymentFromCustomerRecords.Select(x => x.rows).ToList(), true, string.Empty);
                return paymentFromCustomerRecords.Select(x => x.result).ToList();
            }

            // Groups that failed payment validation are archived as failed, each row with its own
            // ReasonInvalid, and are not processed further.
            var isSyncToGpFail = paymentFromCustomerRecords.Any(x => !x.result.IsSuccess);
            if (isSyncToGpFail)
            {
                var paymentsFromCustomersFailed = paymentFromCustomerRecords.Where(x => !x.result.IsSuccess).Select(x => x.rows).ToList();
                ArchivePaymentsFromCustomerRecords(paymentsFromCustomersFailed, false, string.Empty);
            }

            var isSuccess = paymentFromCustomerRecords.Any(x => x.result.IsSuccess) && isSyncToGp;

            // One batch per run for the whole call, named by a fixed prefix plus the local date as
            // MMddyy, so runs on the same day use the same name.
            var batchName = "VP_PMTRCV" + DateTime.Now.ToString("MMddyy");
            var batchCreated = false;

            if (isSuccess)
            {
                // The batch header takes the bank account of the first successful grouped payment,
                // and that account is used for every payment in the batch.
                var bankAccountRefId = paymentFromCustomerRecords.First(x => x.result.IsSuccess).record.BankAccountRefId;
                // The batch is created only when at least one group passed validation.
                batchCreated = _dynamicsGPRepository.CreateBatchHeaderRecordForPaymentsFromCustomer(batchName, bankAccountRefId);
            }

            if (batchCreated)
            {
                // The batch name goes on every record before any record is processed, because the
                // header insert and the row write-back both read it from the record.
                paymentFromCustomerRecords.Where(x => x.result.IsSuccess).ForEach(x => { x.record.BatchName = batchName; });
                paymentFromCustomerRecords.Where(x => x.result.IsSuccess).ForEach(x => ProcessRecord(x.record, x.rows, x.result, batchName));
            }
            else
            {
                // If the batch could not be created, every group still counted as successful is
                // marked failed with this message and archived, so no payment reaches GP.
                var processErrorMessage = $"Failed to create batch {batchName}";
                var results = paymentFromCustomerRecords.Where(x => x.result.IsSuccess).ToList();
                results.ForEach(x =>
                {
                    x.result.IsSuccess = false;
                    x.result.PaymentErrorMessage = processErrorMessage;
                });
                ArchivePaymentsFromCustomerRecords(results.Select(x => x.rows).ToList(), false, processErrorMessage);
            }

            // The returned results include groups archived as failed and those processed in GP,
            // with their final state.
            return paymentFromCustomerRecords.Select(x => x.result).ToList();
        }

        /// <summary>
        /// Archives each group of rows through ArchivePaymentsFromCustomerHistoryRecord, which
        /// opens its own session and transaction per group, inside the outer session and
        /// transaction opened here.
        /// </summary>
        private void ArchivePaymentsFromCustomerRecords(
            IEnumerable<IList<GPPaymentFromCustomer>> failedPaymentsFromCustomers,
            bool isSuccess,
            string processMessage)
        {
            using (var session = GPSessionFactory.MakeSession(GpContext.SystemSqlDsn, GpConnectionContextData.CompanyDbName, GpContext.CurrentUser, GpContext.CurrentUserPassword))
            {
                using (var transaction = session.BeginTransaction())
                {
                    foreach (var failedPaymentFromCustomer in failedPaymentsFromCustomers)
                    {
                        ArchivePaymentsFromCustomerHistoryRecord(SupportedSyncType, failedPaymentFromCustomer, isSuccess, processMessage);
                    }
                    transaction.Commit();
                }
            }
        }
    }
}
