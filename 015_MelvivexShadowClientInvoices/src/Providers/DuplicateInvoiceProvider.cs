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
        private readonly IUserSettings _userSettings;

        public DuplicateInvoiceProvider(IInvoiceService invoiceService, IUserSettings userSettings)
        {
            invoiceService.RequireNotNull("invoiceService");
            userSettings.RequireNotNull("userSettings");

            _invoiceService = invoiceService;
            _userSettings = userSettings;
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

            var onTheWeb = _invoiceService.GetInvoiceIdentifiers(DateTime.Now.SubtractDays(_userSettings.MaxInvoiceAgeDays));
            return onTheWeb.Where(existing => wanted.Any(invoice => invoice.Equals(existing))).ToArray();
        }
    }
}
