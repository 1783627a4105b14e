using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using FluentValidation.Results;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Dynamics.Contracts;
using Melvivex.Shadow.Dynamics.Validator;
using Melvivex.Shadow.Dynamics.Parsers;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.Utilities;

namespace Melvivex.Shadow.Dynamics.Importers
{
    /// <summary>
    /// Imports invoice from vendor entities from the API payload into UI for submission.
    /// </summary>
    public class InvoiceFromVendorImporter : PayloadImporter<ErpInvoiceFromVendor, responseExportResultsInvoicesFromVendorsInvoiceFromVendor>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InvoiceFromVendorImporter"/> class.
        /// </summary>
        /// <param name="sqlGpRepository">GP SQL Repository for manipulating the Shadow queue.</param>
        /// <param name="validatorFactory">The validator factory.</param>
        /// <param name="parser">Response parser.</param>
        /// <param name="syncAgentContext">Sync Agent context.</param>
        /// <param name="validationContext">The validation context.</param>
        /// <param name="fileSystemWrapper">File system wrapper</param>
        /// <param name="timeProvider">Time provider</param>
        /// <param name="gpConnectionContextData">implementation of IGPConnectionContextData interface</param>
        /// <param name="gpSettingsContext">GP settings context.</param>
        public InvoiceFromVendorImporter(ISqlGPRepository sqlGpRepository, IValidatorFactory validatorFactory, IParser<responseExportResultsInvoicesFromVendorsInvoiceFromVendor> parser, ISyncAgentContext syncAgentContext, Validator.IValidationContext validationContext, IFileSystemWrapper fileSystemWrapper, ITimeProvider timeProvider, IGPConnectionContextData gpConnectionContextData, GPSettingsContext gpSettingsContext)
            : base(sqlGpRepository, validatorFactory, parser, syncAgentContext, validationContext, fileSystemWrapper, timeProvider, gpConnectionContextData, gpSettingsContext)
        {
        }

        #endregion

        /// <summary>
        /// Filter payload items to those which are relevant for a given ERP endpoint.
        /// </summary>
        /// <param name="rawPayload">Raw payload response from the API.</param>
        /// <returns>Items from the payload which are relevant.</returns>
        protected override responseExportResultsInvoicesFromVendorsInvoiceFromVendor[] FilterImportItems(IEnumerable<responseExportResultsInvoicesFromVendorsInvoiceFromVendor> rawPayload)
        {
            // Only invoices whose currency code is exactly "USD" are kept; the match is ordinal
            // and case-sensitive, so "usd" is dropped. A null currency code would throw here
            // rather than be filtered out.
            return rawPayload.Where(x => x.currencyCode.Equals("USD")).ToArray();
        }

        /// <summary>
        /// Hydrates sync preview info given the imported item payload.
        /// </summary>
        /// <param name="relevantImportedItems">Imported items which are relevant to ERP.</param>
        /// <returns>Hydrated sync preview info instance.</returns>
        protected override SyncPreviewInfo HydrateSyncPreviewInfo(IEnumerable<responseExportResultsInvoicesFromVendorsInvoiceFromVendor> relevantImportedItems)
        {
            relevantImportedItems.RequireNotNull("relevantImportedItems");

            var result = new SyncPreviewInfo
            {
                IsMonetary = true
            };

            // Reuses the sequence when it is already a list so that counting and summing do not
            // enumerate it twice.
            var importedItemList = relevantImportedItems as IList<responseExportResultsInvoicesFromVendorsInvoiceFromVendor> ?? relevantImportedItems.ToList();

            // NoOfRecords counts only the filtered items, not the whole raw payload.
            result.NoOfRecords = importedItemList.Count();
            // Total is the plain sum of invoice totals with no currency conversion, which relies
            // on the USD-only filter above; for example, invoices of 100.00 and 250.50 give a
            // total of 350.50.
            result.Total = importedItemList.Sum(x => x.totalAmount);
            result.IsSuccess = true;

            return result;
        }

        /// <summary>
        /// Inserts imported entities into ERP queue, along with validation result and other metadata needed.
        /// </summary>
        /// <param name="syncRequestId">Unique ID of the sync request.</param>
        /// <param name="importedEntities">Imported entities.</param>
        protected override void InsertIntoQueue(int syncRequestId, IEnumerable<KeyValuePair<responseExportResultsInvoicesFromVendorsInvoiceFromVendor, ValidationResult>> importedEntities)
        {
            // A null sequence returns before the stored-procedure steps too, so neither
            // preprocessing nor sync results run for this request; an empty sequence still runs
            // both.
            if (importedEntities == null)
            {
                return;
            }

            // ToArray forces the projection once here, so the Any check and the insert see the
            // same materialized rows.
            var shadowQueueEntries = importedEntities
                .Select(x => {
                    var item = x.Key;

                    // Each queue row carries its validation outcome, so invalid invoices are
                    // queued as well, flagged with IsValid false and their error messages joined
                    // by ", ".
                    return new ErpInvoiceFromVendor
                    {
                        SyncRequestId          = syncRequestId,
                        MelvivexId             = item.melvivexId,
                        DerivedRefId           = null, // Will be set by stored procedure

                        VendorRefId            = string.IsNullOrEmpty(item.vendorRefId) ? String.Empty : item.vendorRefId.Substring(2),
                        VendorCompanyName      = item.vendorCompanyName,
                        DerivedDefaultAddressId = null, // Will be set by stored procedure
                        DerivedRemitToAddressId = null, // Will be set by stored procedure
                        DerivedTaxSchedule     = null, // Will be set by stored procedure

                        InvoiceNumber          = item.invoiceNumber,
                        InvoiceDate            = item.invoiceDate,
                        DueDate                = item.dueDate,
                        TotalAmount            = item.totalAmount,
                        CurrencyCode           = item.currencyCode,
                        ErpCurrencyCode        = null,
                        Description            = GPStringHelper.TruncateWithEllipsis(item.description, 240),
                        Terms                  = item.terms,

                        PurchaseOrderNumber    = item.purchaseOrderNumber,
                        SalesOrderNumber       = item.salesOrderNumber,

                        ShipToAddressLine1     = item.shipTo.address.line1,
                        ShipToAddressLine2     = item.shipTo.address.line2,
                        ShipToAddressLine3     = item.shipTo.address.line3,
                        ShipToAddressLine4     = item.shipTo.address.line4,
                        ShipToAddressCity      = item.shipTo.address.city,
                        ShipToAddressStateProvince = item.shipTo.address.stateProvince,
                        ShipToAddressPostalCode = item.shipTo.address.postalCode,
                        ShipToAddressCountry   = item.shipTo.address.country,

                        RemitToAddressContactName    = item.remitTo.contact.name,
                        RemitToContactPhoneNumber    = item.remitTo.contact.phoneNumber,

                        ShippingMethod         = item.shippingMethod,
                        ShipDate               = item.shipDate >= new DateTime(1900, 1, 1) ? item.shipDate : (DateTime?)null,
                        FreeOnboardPoint       = item.freeOnBoardPoint,
                        Salesperson            = item.salesperson,
                        AccountNumber          = item.accountNumber,
                        Project                = item.project,
                        AdditionalNotes        = GPStringHelper.TruncateWithEllipsis(item.additionalNotes, 500),

                        Subtotal               = item.subtotal,
                        TaxDate                = item.taxDate >= new DateTime(1900, 1, 1) ? item.taxDate : (DateTime?)null,
                        TaxAmount              = item.taxAmount,
                        ShippingAmount         = item.shippingAmount,

                        Charges                = item.charges,
                        TradeDiscountAmount    = item.tradeDiscountAmount,
                        PrepaidAmount          = item.prepaidAmount,

                        IsValid                = x.Value.IsValid,
                        ReasonInvalid          = string.Join(", ", x.Value.Errors.Select(e => e.ErrorMessage))
                    };
                }).ToArray();

            // An empty batch skips the insert but still falls through to preprocessing and the
            // sync result update below, so a request with no invoices is still finalized.
            if (shadowQueueEntries.Any())
            {
                SqlGpRepository.InsertImportedQueueEntry(shadowQueueEntries);
            }

            // Pre-preprocess the results (e.g. we insert our linked ERP field values in the staging table)
            SqlGpRepository.PreprocInboundPayables(syncRequestId);

            // Update the sync results
            SqlGpRepository.UpdateInboundPayablesSyncResults(syncRequestId);
        }

        /// <summary>
        /// Provides a chance to pre-process the results of validation and summary info prior to pushing into UI.
        /// </summary>
        /// <param name="syncRequestId">The sync request ID.</param>
        /// <param name="rawPayload">Raw payload response from the API.</param>
        /// <param name="result">Import from Melvivex result instance (task info).</param>
        protected override void PreprocessImportedItems(int syncRequestId, IEnumerable<responseExportResultsInvoicesFromVendorsInvoiceFromVendor> rawPayload, ImportFromMelvivexResult<responseExportResultsInvoicesFromVendorsInvoiceFromVendor> result)
        {
            rawPayload.RequireNotNull("rawPayload");
            result.RequireNotNull("result");

            // Validation runs only over USD invoices; items dropped by the filter never reach
            // ImportedItems.
            var filteredImportItems = FilterImportItems(rawPayload);

            // With nothing left after filtering, an empty list stands in for ImportedItems and the
            // run still counts as a success, so a payload holding only non-USD invoices is not
            // treated as a failure.
            if (!filteredImportItems.Any())
            {
                result.ImportedItems = new List<KeyValuePair<responseExportResultsInvoicesFromVendorsInvoiceFromVendor, ValidationResult>>();
                result.IsSuccess = true;

                return;
            }

            // One validator instance is fetched and reused for every item in this batch.
            var specializedValidator = ValidatorFactory.GetValidator<responseExportResultsInvoicesFromVendorsInvoiceFromVendor>();

            // Each invoice is paired with its own ValidationResult, and a failed validation does
            // not stop the import; the pairs become the input that InsertIntoQueue writes to the
            // queue.
            result.ImportedItems = (filteredImportItems)
                .Select(x => new KeyValuePair<responseExportResultsInvoicesFromVendorsInvoiceFromVendor, ValidationResult>(x, specializedValidator.Validate(x)))
                .ToArray();

            // Success here means the items were processed; individual validation failures travel
            // in the paired results instead of failing the whole import.
            result.IsSuccess = true;
        }
    }
}
