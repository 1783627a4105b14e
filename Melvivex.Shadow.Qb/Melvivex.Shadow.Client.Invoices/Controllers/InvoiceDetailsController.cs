/*
 * Adds full details to invoices the user selected by fetching them from the open invoice provider
 * in one batch call by client reference id. Each returned invoice is then matched back to its
 * selected invoice by that id and merged into it.
 */
namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    using System;
    using System.Linq;

    using log4net;

    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using Melvivex.Shadow.Domain.Vp.Services;
    using RalveVio.Core;
    using RalveVio.Core.Log;

    using RalveVio.Core.CodeContracts;

    public class InvoiceDetailsController
    {
        private readonly IOpenInvoiceProvider _openInvoiceProvider;

        private readonly ILog _log;
        
        public InvoiceDetailsController(IOpenInvoiceProvider openInvoiceProvider, ILogManager logManager)
        {
            logManager.RequireNotNull("logManager");
            _openInvoiceProvider = openInvoiceProvider;
            _log = logManager.GetLogger(GetType());
        }

        public void AddInvoiceDetails(Invoice[] selectedInvoices)
        {
            // The null-conditional length logs an empty count when no array is passed.
            this._log.Info(string.Format("GetInvoiceDetails count {0}", selectedInvoices?.Length));

            // An empty selection returns early and makes no provider call.
            if (selectedInvoices?.Length == 0)
            {
                return;
            }

            var invoices =
                _openInvoiceProvider.GetInvoiceDetails(
                    selectedInvoices
                    .Select(i => i.ClientReferenceId)
                    .ToArray());

            selectedInvoices.RequireNotNull("selectedInvoices");
            foreach (Invoice selectedInvoice in selectedInvoices)
            {
                // Single throws unless the provider returned exactly one invoice with this
                // reference id.
                Invoice invoice =
                    invoices.Single(
                        i =>
                        i.ClientReferenceId
                        == selectedInvoice.ClientReferenceId);

                // The details are merged into the caller's own invoice objects rather than
                // returned.
                selectedInvoice.AddDetails(invoice);
            }
        }
    }

}
