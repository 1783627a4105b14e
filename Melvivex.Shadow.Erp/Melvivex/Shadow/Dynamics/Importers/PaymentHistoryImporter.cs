/*
 * Takes vendor payments exported from Melvivex, keeps those that came from Melvivex with a
 * Processed or Pending status, and turns them into GP payable check queue rows.
 * PreprocessImportedItems filters the raw payload, records an identifier and import time for each
 * kept payment through the timestamp service, and pairs each payment with its validation result in
 * the result object. InsertIntoQueue later flattens those pairs into one row per remittance line
 * and passes the rows to the SQL repository. HydrateSyncPreviewInfo counts and totals the relevant
 * payments for a preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using FluentValidation.Results;
using Melvivex.Shadow.Adapter.Shared.Services;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Parsers;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.Utilities;
using Melvivex.Shadow.Dynamics.Validator;

namespace Melvivex.Shadow.Dynamics.Importers
{
    public class PaymentHistoryImporter 
                : PayloadImporter<GPPayableCheck, responseExportResultsVendorPaymentsVendorPayment>
    {
        /// <summary>
        /// Receives the identifiers of the kept payments whenever an import keeps at least one
        /// payment; every other dependency goes to the base importer.
        /// </summary>
        private readonly IImportedPaymentTimestampService _importedPaymentTimestampService;

        public PaymentHistoryImporter(ISqlGPRepository sqlGpRepository, 
            IValidatorFactory validatorFactory,
            IParser<responseExportResultsVendorPaymentsVendorPayment> parser,
            ISyncAgentContext syncAgentContext,
            Validator.IValidationContext validationContext,
            IFileSystemWrapper fileSystemWrapper,
            ITimeProvider timeProvider,
            Melvivex.ContextData.IGPConnectionContextData gpConnectionContextData,
            IGPSettingsContext gpSettingsContext, 
            IImportedPaymentTimestampService importedPaymentTimestampService) 
            : base(sqlGpRepository, 
                    validatorFactory,
                    parser,
                    syncAgentContext,
                    validationContext,
                    fileSystemWrapper,
                    timeProvider,
                    gpConnectionContextData,
                    gpSettingsContext)
        {
            _importedPaymentTimestampService = importedPaymentTimestampService;
        }

        /// <summary>
        /// Fills the result object in place rather than returning one; IsSuccess is set true on
        /// both the empty and the non-empty path, and exceptions propagate to the caller.
        /// </summary>
        protected override void PreprocessImportedItems(int syncRequestId, 
            IEnumerable<responseExportResultsVendorPaymentsVendorPayment> rawPayload, 
            ImportFromMelvivexResult<responseExportResultsVendorPaymentsVendorPayment> result)
        {
            rawPayload.RequireNotNull("rawPayload");
            result.RequireNotNull("result");

            // FilterImportItems returns an array, so the Any check and the Select passes below do
            // not run the filter again.
            var filteredImportItems = FilterImportItems(rawPayload);

            // When filtering leaves nothing, no timestamps are saved and no validator is fetched,
            // and the result gets an empty list rather than null, so later steps can still
            // enumerate it.
            if (filteredImportItems.Any() == false)
            {
                result.ImportedItems = new List<KeyValuePair<responseExportResultsVendorPaymentsVendorPayment, ValidationResult>>();
                result.IsSuccess = true;
                return;
            }

            // Guid.Parse throws on a missing or malformed melvivexId, so one bad id aborts the
            // whole batch before any validation runs. The import time is local DateTime.Now, not
            // the injected time provider.
            _importedPaymentTimestampService.SaveSameDaysImportedPayments(filteredImportItems
                .Select(x => new ImportedPaymentIdentifier(Guid.Parse(x.melvivexId),
                                                DateTime.Now,
                                                x.paymentDate,
                                                x.checkNumber)).ToList());

            // One validator instance is reused for every payment.
            var validator = ValidatorFactory.GetValidator<responseExportResultsVendorPaymentsVendorPayment>();

            // Invalid payments are kept here together with their errors, so InsertIntoQueue can
            // write them as invalid rows instead of them being dropped.
            result.ImportedItems = filteredImportItems
                .Select(x => new KeyValuePair<responseExportResultsVendorPaymentsVendorPayment, ValidationResult>(x, validator.Validate(x)))
                .ToArray();

            result.IsSuccess = true;
        }

        /// <summary>
        /// For three payments of 10, 20 and 5.5, NoOfRecords is 3 and Total is 35.5; an empty input
        /// gives 0 and 0, with IsSuccess still true.
        /// </summary>
        protected override SyncPreviewInfo HydrateSyncPreviewInfo(IEnumerable<responseExportResultsVendorPaymentsVendorPayment> relevantImportedItems)
        {
            relevantImportedItems.RequireNotNull("relevantImportedItems");

            var result = new SyncPreviewInfo
            {
                IsMonetary = true
            };

            // Reuses the input when it is already a list, so the count and the sum do not each
            // enumerate a lazy sequence.
            var relevantList = relevantImportedItems as IList<responseExportResultsVendorPaymentsVendorPayment> ?? relevantImportedItems.ToList();
            result.NoOfRecords = relevantList.Count();
            result.Total = relevantList.Sum(x => x.amount);

            result.IsSuccess = true;

            return result;
        }

        /// <summary>
        /// Keeps only payments that originate from Melvivex and have a status of Processed
        /// or Pending. All other originators and statuses are dropped.
        /// </summary>
        protected override responseExportResultsVendorPaymentsVendorPayment[] FilterImportItems(IEnumerable<responseExportResultsVendorPaymentsVendorPayment> rawPayload)
        {
            return rawPayload.Where(x => x.originator == responseExportResultsVendorPaymentsVendorPaymentOriginator.Melvivex 
                                            && (x.status == responseExportResultsVendorPaymentsVendorPaymentStatus.Processed
                                                || x.status == responseExportResultsVendorPaymentsVendorPaymentStatus.Pending))
                             .ToArray();
        }

        /// <summary>
        /// VendorID drops the first two characters of vendorRefId, so "ab123" becomes "123", and
        /// LineApplyToVoucher drops the first character of the remittance refId, so "x77" becomes
        /// "77"; null or empty ids become empty strings. IsValidRemittance and IsValidPayment both
        /// take the payment's single IsValid, ReasonInvalid joins its error messages with ", ", and
        /// text columns pass through TruncateWithEllipsis with per-column limits.
        /// </summary>
        protected override void InsertIntoQueue(int syncRequestId, IEnumerable<KeyValuePair<responseExportResultsVendorPaymentsVendorPayment, ValidationResult>> importedEntities)
        {
            if (importedEntities == null || importedEntities.Any() == false)
                return;

            // SelectMany emits one row per remittance entry and repeats the payment fields on each
            // row, so a payment covering two invoices yields two rows with the same CheckAmount,
            // and a payment with no remittance entries yields none.
            var domainEntries = importedEntities.SelectMany(x => x.Key.remittance,
                                                                (parent, child) => new {
                                                                    parent,
                                                                    child
                                                                }).Select(
                x => new
                {
                    x.parent.Key.refId,
                    x.parent.Key.status,
                    x.parent.Key.checkNumber,
                    x.parent.Key.amount,
                    x.parent.Key.paymentDate,
                    x.parent.Key.bankAccountRefId,
                    x.parent.Key.bankAccountNumberLastFour,
                    x.parent.Key.memo.line1,
                    x.parent.Key.memo.line2,
                    x.parent.Key.vendorRefId,
                    x.parent.Key.currencyCode,
                    x.child.paidAmount,
                    x.child.discountAmount,
                    x.child.invoiceNumber,
                    ChildRefId = x.child.refId,
                    x.parent.Value.Errors,
                    x.parent.Value.IsValid
                })
                .Select(x => new
                {
                    PaymentStatus = x.status.ToString(),
                    VendorID = string.IsNullOrEmpty(x.vendorRefId) ? string.Empty : x.vendorRefId.Substring(2),
                    RefID = x.refId,
                    CheckNumber = x.checkNumber,
                    CheckAmount = x.amount,
                    BankAccountID = x.bankAccountRefId,
                    BankAccountNumerLastFour = x.bankAccountNumberLastFour,
                    CheckDate = x.paymentDate,
                    Comment = x.line1 + x.line2,
                    Currency = x.currencyCode,
                    LineApplyToDocumentNumber = x.invoiceNumber,
                    LineApplyToAmount = x.paidAmount,
                    LineDiscountTaken = x.discountAmount,
                    LineApplyToVoucher = string.IsNullOrEmpty(x.ChildRefId) ? string.Empty : x.ChildRefId.Substring(1),
                    ErrorMessage = string.Join(", ", x.Errors.Select(e => e.ErrorMessage)),
                    x.IsValid
                })
                .Select(x => new GPPayableCheck
                {
                    SyncRequestId = syncRequestId,
                    PaymentStatus = x.PaymentStatus.TruncateWithEllipsis(20),
                    ERPVendorId = x.VendorID.TruncateWithEllipsis(21),
                    RefId = x.RefID.TruncateWithEllipsis(50),
                    CheckNumber = x.CheckNumber.TruncateWithEllipsis(50),
                    CheckAmount = x.CheckAmount,
                    BankAccountId = x.BankAccountID.TruncateWithEllipsis(21),
                    BankAccountNumber = x.BankAccountNumerLastFour,
                    CheckDate = x.CheckDate,
                    Comment = x.Comment.TruncateWithEllipsis(250),
                    Currency = x.Currency.TruncateWithEllipsis(3),
                    LineApplyToDocumentNumber = x.LineApplyToDocumentNumber.TruncateWithEllipsis(50),
                    LineApplyToAmount = x.LineApplyToAmount,
                    LineDiscountTaken = x.LineDiscountTaken,
                    LineApplyToVoucher = x.LineApplyToVoucher.TruncateWithEllipsis(50),
                    IsValidRemittance = x.IsValid,
                    IsValidPayment = x.IsValid,
                    ReasonInvalid = x.ErrorMessage.TruncateWithEllipsis(1000)
                }).ToArray();

            // Needed because every payment can have an empty remittance list: the input was
            // non-empty, yet no rows exist, and the repository is then not called.
            if (domainEntries.Any())
            {
                SqlGpRepository.InsertImportedQueueEntry(domainEntries);
            }
        }
    }

    /// <summary>
    /// Carries the outcome of one import; PreprocessImportedItems sets IsSuccess and ImportedItems.
    /// </summary>
    public class ImportFromMelvivexResult<T>
        where T : class
    {
        public bool IsSuccess { get; set; } 

        public int SyncRequestId { get; set; }

        public string ErrorMessage { get; set; }

        public IEnumerable<KeyValuePair<T, ValidationResult>> ImportedItems { get; set; }
    }
}
