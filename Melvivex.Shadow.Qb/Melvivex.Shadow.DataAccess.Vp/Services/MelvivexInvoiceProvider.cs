/*
 * Downloads receivable invoices from the invoice service for the sync layer, skipping invoices the
 * caller already has. GetEntities with exclusions fetches the headers issued since a cutoff and
 * drops any that equal an excluded header. It then downloads and maps the details of each
 * remaining invoice in order, raising InvoiceDownloaded once per invoice so callers can follow
 * progress. The parameterless GetEntities is not supported and throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.DataAccess.Vp.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class MelvivexInvoiceProvider : IUniqueMelvivexInvoiceProvider
    {
        readonly IInvoiceService _invoiceService;

        /// <summary>
        /// Raised after each invoice is mapped, carrying its 1-based position and the total number
        /// being downloaded.
        /// </summary>
        public event EventHandler<InvoiceDownloadedEventArgs> InvoiceDownloaded;

        public MelvivexInvoiceProvider(IInvoiceService invoiceService)
        {
            invoiceService.RequireNotNull("invoiceService");
            _invoiceService = invoiceService;
        }

        public IEnumerable<Invoice> GetEntities()
        {
            throw new NotSupportedException();
        }

        public IEnumerable<Invoice> GetEntities(IEnumerable<IInvoiceHeader> exclusionCriteria, int daysBackToSearch)
        {
            exclusionCriteria.RequireNotNull("exclusionCriteria");

            // Exclusion relies on each excluded header's Equals, checked against every fetched
            // header. ToArray runs the query once, before any download starts.
            var invoiceIdentifiers = GetInvoiceHeaders(daysBackToSearch)
                .Where(i => !exclusionCriteria.Any(e => e.Equals(i))).ToArray();

            return DownloadInvoices(invoiceIdentifiers);
        }

        public Invoice[] GetInvoiceHeaders(DateTime fromDateTime)
        {
            // Public lookup from an absolute date, returning mapped Invoice objects rather than
            // raw headers.
            return Mapper.Map<Invoice[]>(_invoiceService.GetInvoiceIdentifiers(fromDateTime));
        }

        IInvoiceHeader[] GetInvoiceHeaders(int daysBackToSearch)
        {
            // The cutoff is counted back from the current local time; for example, 30 asks for
            // headers since 30 days ago.
            return _invoiceService.GetInvoiceIdentifiers(DateTime.Now.SubtractDays(daysBackToSearch));
        }

        IEnumerable<Invoice> DownloadInvoices(IInvoiceHeader[] invoiceIdentifiers)
        {
            invoiceIdentifiers.RequireNotNull("invoiceIdentifiers");
            var invoices = new List<Invoice>();
            var ivoiceDownloadCount = invoiceIdentifiers.Count();
            int invoiceOrdinal = 1;

            foreach (var identifier in invoiceIdentifiers)
            {
                var invoiceModel = _invoiceService.GetReceivableInvoiceDetails(identifier.Id);

                // The shipping line is added to the model before mapping, so the mapped Invoice
                // includes it.
                invoiceModel.AddShippingLine();
                var invoice = Mapper.Map<Invoice>(invoiceModel);

                // With 3 identifiers, handlers see ordinals 1, 2 and 3, each with count 3. The
                // event fires before that invoice is added to the result list.
                if (InvoiceDownloaded != null)
                {
                    InvoiceDownloaded(this, new InvoiceDownloadedEventArgs { InvoiceCount = ivoiceDownloadCount, InvoiceOrdinal = invoiceOrdinal });
                }

                invoiceOrdinal++;
                invoices.Add(invoice);
            }

            return invoices;

        }
    }
}
