using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Invoices.Providers
{
    /// <summary>
    /// Finds which QuickBooks invoices already stand on the web: those equal (same customer,
    /// invoice number and type) to an invoice the service lists within the user's invoice age.
    /// </summary>
    public class DuplicateInvoiceProvider : IDuplicateInvoiceProvider
    {
        private readonly IInvoiceService _invoiceService;
        private readonly IDateRangeSettings _dateRangeSettings;

        public DuplicateInvoiceProvider(IInvoiceService invoiceService, IDateRangeSettings dateRangeSettings)
        {
            invoiceService.RequireNotNull("invoiceService");
            dateRangeSettings.RequireNotNull("dateRangeSettings");

            _invoiceService = invoiceService;
            _dateRangeSettings = dateRangeSettings;
        }

        /// <summary>
        /// The web's invoices that match one of the given ones, carrying their web Id.
        /// </summary>
        public IInvoiceHeader[] GetExistingInvoices(IEnumerable<IInvoiceHeader> uniqueInvoiceIdentifiers)
        {
            uniqueInvoiceIdentifiers.RequireNotNull("uniqueInvoiceIdentifiers");

            var wanted = uniqueInvoiceIdentifiers.ToArray();
            if (wanted.Length == 0)
            {
                return new IInvoiceHeader[0];
            }

            var onTheWeb = _invoiceService.GetInvoiceIdentifiers(DateTime.Now.SubtractDays(_dateRangeSettings.MaxInvoiceAgeDays));
            return onTheWeb.Where(existing => wanted.Any(invoice => invoice.Equals(existing))).ToArray();
        }
    }
}
