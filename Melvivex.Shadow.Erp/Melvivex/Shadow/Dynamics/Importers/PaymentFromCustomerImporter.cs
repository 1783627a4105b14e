/*
 * Imports customer payments from Melvivex into the GP payment queue as a PayloadImporter subclass.
 * Only USD payments that have a reference number are kept, both for the preview totals and for the
 * import. Each kept payment is first reported to the imported-payment timestamp service, then
 * validated and paired with its validation result. InsertIntoQueue turns each pair into queue
 * rows, one per remittance line or a single row for a payment without remittances, and inserts all
 * rows in one repository call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core;
using FluentValidation;
using FluentValidation.Results;
using Melvivex.Shadow.Adapter.Shared.Services;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Domain;
using Melvivex.Shadow.Dynamics.Enums;
using Melvivex.Shadow.Dynamics.Parsers;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.Utilities;
using Melvivex.Shadow.Dynamics.Validator;
using Melvivex.ContextData;

namespace Melvivex.Shadow.Dynamics.Importers
{
    public class PaymentFromCustomerImporter : PayloadImporter<GPPaymentFromCustomer, responseExportResultsPaymentsFromCustomersPaymentFromCustomer>
    {
        /// <summary>
        /// Receives identifiers for every filtered payment before validation runs, so invalid
        /// payments are reported to it as well.
        /// </summary>
        private readonly IImportedPaymentTimestampService _importedPaymentTimestampService;

        public PaymentFromCustomerImporter(ISqlGPRepository sqlGpRepository,
            IValidatorFactory validatorFactory,
            IParser<responseExportResultsPaymentsFromCustomersPaymentFromCustomer> parser,
            ISyncAgentContext syncAgentContext,
            Validator.IValidationContext validationContext,
            IFileSystemWrapper fileSystemWrapper,
            ITimeProvider timeProvider,
            IGPConnectionContextData gpConnectionContextData,
            GPSettingsContext gpSettingsContext,
            IImportedPaymentTimestampService importedPaymentTimestampService)
            : base(sqlGpRepository, validatorFactory, parser, syncAgentContext, validationContext, fileSystemWrapper, timeProvider, gpConnectionContextData, gpSettingsContext)
        {
            _importedPaymentTimestampService = importedPaymentTimestampService;
        }

        /// <summary>
        /// string.Equals compares ordinally here, so a currency code such as "usd" or "USD " is
        /// dropped. The returned array is what both PollPreviewInfo and PreprocessImportedItems
        /// work on.
        /// </summary>
        protected override responseExportResultsPaymentsFromCustomersPaymentFromCustomer[] FilterImportItems(IEnumerable<responseExportResultsPaymentsFromCustomersPaymentFromCustomer> rawPayload)
        {
            return rawPayload
                // We only pull USD payments
                .Where(x => x.currencyCode.Equals("USD") && x.referenceNumber != null)
                .ToArray();
        }

        protected override SyncPreviewInfo HydrateSyncPreviewInfo(IEnumerable<responseExportResultsPaymentsFromCustomersPaymentFromCustomer> relevantImportedItems)
        {
            CodeContractExtensions.RequireNotNull(relevantImportedItems, "relevantImportedItems");

            SyncPreviewInfo result = new SyncPreviewInfo { IsMonetary = true };

            // The array produced by FilterImportItems is already an IList, so it is counted and
            // summed without a copy. Any other sequence is materialized once so that it is not
            // enumerated twice.
            var itemsList = (relevantImportedItems as IList<responseExportResultsPaymentsFromCustomersPaymentFromCustomer>) ?? relevantImportedItems.ToList();
            result.NoOfRecords = itemsList.Count();
            // Example: payment amounts of 100.00 and 25.50 give NoOfRecords 2 and Total 125.50.
            // Empty input gives 0 and 0, with IsSuccess still true.
            result.Total = itemsList.Sum(x => x.paymentAmount);
            result.IsSuccess = true;

            return result;
        }

        protected override void InsertIntoQueue(int syncRequestId, IEnumerable<KeyValuePair<responseExportResultsPaymentsFromCustomersPaymentFromCustomer, ValidationResult>> importedEntities)
        {
            // Null or empty input returns before the repository is touched.
            if (importedEntities == null || !importedEntities.Any())
            {
                return;
            }

            // Payments that have remittance lines are flattened into one row per line, so a
            // payment with three lines yields three rows. Each row repeats the payment's amount,
            // customer and bank fields next to one line's invoice, paid, discount and memo values.
            // CustomerId drops the first two characters of customerRefId, so AB1001 becomes 1001,
            // and a null or empty value becomes an empty string. ErrorMessage joins the payment's
            // validation messages with ", ".
            var result = importedEntities.Where(x => x.Key.remittance.Any())
                                         .SelectMany(x => x.Key.remittance, (parent, child) => new
                                         {
                                             parent.Key.customerRefId,
                                             parent.Key.referenceNumber,
                                             parent.Key.melvivexId,
                                             CustomerId = string.IsNullOrEmpty(parent.Key.customerRefId) ? String.Empty : parent.Key.customerRefId.Substring(2),
                                             parent.Key.customerCompanyName,
                                             parent.Key.bankAccountName,
                                             parent.Key.bankAccountRefId,
                                             parent.Key.bankAccountNumberLastFour,
                                             parent.Key.currencyCode,
                                             parent.Key.paymentDate,
                                             parent.Key.paymentAmount,
                                             parent.Key.paymentMethodType,
                                             RemittanceInvoiceNumber = child.invoiceNumber,
                                             RemitLinkedInvoiceRefId = child.linkedInvoiceRefId,
                                             RemitDerivedInvoiceNumber = child.invoiceNumber,
                                             RemittancePaidAmount = child.paidAmount,
                                             RemittanceDiscountAmount = child.discountAmount,
                                             RemittanceMemo = child.memo,
                                             ErrorMessage = string.Join(", ", parent.Value.Errors.Select(x => x.ErrorMessage)),
                                             IsValid = parent.Value.IsValid
                                         })
                                         .Select(x =>
                                         {
                                             // Validation runs per payment, so IsValidRemittance
                                             // and IsValidPayment both take the payment's
                                             // validity, and every row of one payment carries the
                                             // same ReasonInvalid. Text fields pass through
                                             // TruncateWithEllipsis with the limits shown.
                                             var payment = new GPPaymentFromCustomer
                                             {
                                                 SyncRequestId = syncRequestId,
                                                 MelvivexId = x.melvivexId.TruncateWithEllipsis(50),
                                                 CustomerCompanyName = x.customerCompanyName.TruncateWithEllipsis(50),
                                                 CustomerRefId = x.CustomerId.TruncateWithEllipsis(30),
                                                 ReferenceNumber = x.referenceNumber.TruncateWithEllipsis(30),
                                                 PaymentAmount = x.paymentAmount,
                                                 CurrencyCode = x.currencyCode.TruncateWithEllipsis(4),
                                                 BankAccountName = x.bankAccountName.TruncateWithEllipsis(50),
                                                 BankAccountRefId = x.bankAccountRefId.TruncateWithEllipsis(20),
                                                 BankAccountNumber = x.bankAccountNumberLastFour,
                                                 PaymentMethodType = x.paymentMethodType.ToString(),
                                                 RemitInvoiceNumber = x.RemittanceInvoiceNumber.TruncateWithEllipsis(50),
                                                 RemitLinkedInvoiceRefId = x.RemitLinkedInvoiceRefId.TruncateWithEllipsis(50),
                                                 RemitDerivedInvoiceNumber = x.RemitDerivedInvoiceNumber.TruncateWithEllipsis(50),
                                                 RemitPaidAmount = x.RemittancePaidAmount,
                                                 RemitDiscountAmount = x.RemittanceDiscountAmount,
                                                 RemitMemo = x.RemittanceMemo.TruncateWithEllipsis(50),
                                                 IsValidRemittance = x.IsValid,
                                                 IsValidPayment = x.IsValid,
                                                 ReasonInvalid = x.ErrorMessage.TruncateWithEllipsis(1000)
                                             };
                                             // DateTime.MinValue is treated as no date, so
                                             // PaymentDate keeps whatever value a new
                                             // GPPaymentFromCustomer starts with. The rows built
                                             // below for payments without remittances copy the
                                             // date as is.
                                             if (x.paymentDate != DateTime.MinValue)
                                             {
                                                 payment.PaymentDate = x.paymentDate;
                                             }
                                             return payment;
                                         })
                                         .ToList();

            // Insert CC Credit payments, which have no remittances, separately and with a null-ish RemitPaidAmount
            result.AddRange(importedEntities.Where(x => !x.Key.remittance.Any())
                                            .Select(x => new GPPaymentFromCustomer
                                            {
                                                SyncRequestId = syncRequestId,
                                                MelvivexId = x.Key.melvivexId.TruncateWithEllipsis(50),
                                                CustomerCompanyName = x.Key.customerCompanyName.TruncateWithEllipsis(50),
                                                CustomerRefId = string.IsNullOrEmpty(x.Key.customerRefId) ? string.Empty : x.Key.customerRefId.Substring(2).TruncateWithEllipsis(30),
                                                ReferenceNumber = x.Key.referenceNumber.TruncateWithEllipsis(30),
                                                PaymentDate = x.Key.paymentDate,
                                                PaymentAmount = x.Key.paymentAmount,
                                                CurrencyCode = x.Key.currencyCode.TruncateWithEllipsis(4),
                                                BankAccountName = x.Key.bankAccountName.TruncateWithEllipsis(50),
                                                BankAccountRefId = x.Key.bankAccountRefId.TruncateWithEllipsis(20),
                                                BankAccountNumber = x.Key.bankAccountNumberLastFour,
                                                PaymentMethodType = x.Key.paymentMethodType.ToString(),
                                                IsValidPayment = x.Value.IsValid,
                                                IsValidRemittance = x.Value.IsValid,
                                                ReasonInvalid = String.Join(",", x.Value.Errors.Select(e => e.ErrorMessage))
                                            })
                                            .ToList());
            // Rows from both branches go to the repository together in a single call.
            if (result.Any())
            {
                SqlGpRepository.InsertImportedQueueEntry(result);
            }
        }

        /// <summary>
        /// Base Import calls this first and then hands result.ImportedItems to InsertIntoQueue,
        /// which is why both return paths set that property.
        /// </summary>
        protected override void PreprocessImportedItems(int syncRequestId, IEnumerable<responseExportResultsPaymentsFromCustomersPaymentFromCustomer> rawPayload, ImportFromMelvivexResult<responseExportResultsPaymentsFromCustomersPaymentFromCustomer> result)
        {
            CodeContractExtensions.RequireNotNull(rawPayload, "rawPayload");
            CodeContractExtensions.RequireNotNull(result, "result");

            var relevantImportedItems = FilterImportItems(rawPayload);

            // If nothing is left after filtering, an empty list is stored, and neither the
            // timestamp service nor the validator is called.
            if (!relevantImportedItems.Any())
            {
                result.ImportedItems = new List<KeyValuePair<responseExportResultsPaymentsFromCustomersPaymentFromCustomer, ValidationResult>>();
                result.IsSuccess = true;
                return;
            }

            // Runs before validation, so invalid payments are recorded too. Guid.Parse throws on
            // an melvivexId that is not a GUID, which aborts the whole batch. The import time uses
            // local DateTime.Now, not the injected time provider.
            _importedPaymentTimestampService.SaveSameDaysImportedPayments(relevantImportedItems.Select(x => new ImportedPaymentIdentifier(Guid.Parse(x.melvivexId), DateTime.Now, x.paymentDate, x.referenceNumber)).ToList());

            // The factory supplies the validator registered for the payment item type.
            var validator = ValidatorFactory.GetValidator<responseExportResultsPaymentsFromCustomersPaymentFromCustomer>();

            // Each kept payment is validated once and paired with its ValidationResult. Invalid
            // payments are kept rather than dropped, so InsertIntoQueue can queue them together
            // with their error messages.
            result.ImportedItems = relevantImportedItems.Select(x => new KeyValuePair<responseExportResultsPaymentsFromCustomersPaymentFromCustomer, ValidationResult>(x, validator.Validate(x))).ToArray();

            // Import sets IsSuccess to true again after the queue insert, so this value is what
            // the caller sees only if a subclass calls this method outside Import.
            result.IsSuccess = true;
        }
    }
}
