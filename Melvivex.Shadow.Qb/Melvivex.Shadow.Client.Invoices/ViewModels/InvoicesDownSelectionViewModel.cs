/*
 * Selection step for invoices being received down. The incoming InvoiceDownViewModels are sorted
 * by customer job name and invoice number, then passed to the date-picker selection base with the
 * header text, the button text and two predicates. The sellable items, the tax codes split by
 * taxability and the tax rates are exposed for the view.
 */
namespace Melvivex.Shadow.Client.Invoices.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.Invoices.Properties;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using Melvivex.Shadow.Domain.Sync.Validators.Invoices;

    public class InvoicesDownSelectionViewModel : DatePickerSelectionViewModel<InvoiceDownViewModel>
    {
        private readonly InvoiceDownValidator _invoiceDownValidator;

        /// <summary>
        /// The first predicate accepts only invoices with at least one line item. The second flags
        /// an invoice when any of its line items is invalid. Because InvoiceDownViewModel.LineItems
        /// is deferred, each predicate call builds fresh LineItemViewModels and so reruns line item
        /// validation.
        /// </summary>
        public InvoicesDownSelectionViewModel(
            PackageItem[] sellableItems,
            InvoiceDownValidator invoiceDownValidator, 
            IWorkflowManager workflowManager,
            ILogManager logManager,
            InvoiceDownViewModel[] invoices,
            TaxCode[] taxCodes,
            ITaxRate[] taxRate,
            int maxDocumentAgeDays,
            DateTime? lastSyncDate,
            Func<int, IUserSettings> setValue,
            IDocumentExclusionService documentExclusionService,
            IUserSettings userSettings)
            : base(
                invoices.OrderBy(x => x.CustomerJob?.Name).ThenBy(x=> x.InvoiceNumber).ToArray(),
                Resources.InvoicesDownHeader,
                Resources.InvoicesDownButtonText,
                arg => arg.LineItems != null && arg.LineItems.Any(),
                workflowManager,
                logManager,
                maxDocumentAgeDays,
                lastSyncDate,
                setValue,
                documentExclusionService,
                arg => arg.LineItems.Any(x => !x.IsValid),
                userSettings,
                "invoice")
        {
            _invoiceDownValidator = invoiceDownValidator;
            // These checks run after the base constructor has already received the invoices, so a
            // null taxCodes, validator or sellableItems throws only at this point.
            taxCodes.RequireNotNull("taxCodes");
            _invoiceDownValidator.RequireNotNull("_invoiceDownValidator");
            sellableItems.RequireNotNull("sellableItems");

            SellableItems = sellableItems;
            // Both filters are deferred views over the same array, and each tax code lands in
            // exactly one of them according to IsTaxable.
            TaxableTaxCodes = taxCodes.Where(t => t.IsTaxable);
            NonTaxableTaxCodes = taxCodes.Where(t => !t.IsTaxable);
            TaxRates = taxRate;
        }

        public IEnumerable<PackageItem> SellableItems { get; private set; }
        public IEnumerable<TaxCode> TaxableTaxCodes { get; set; }
        public IEnumerable<TaxCode> NonTaxableTaxCodes { get; set; }
        public IEnumerable<ITaxRate> TaxRates { get; set; }
    }
}
