/*
 * Sends one invoice up for a newly created customer, then asks the duplicate invoice provider
 * which of two local invoices already exist on the web: the sent number, and that number with -2
 * appended. Only the first may match, and it must carry the id assigned when it was sent. The
 * suffix keeps these numbers apart from other runs on the shared server.
 */
using System;
using System.Linq;
using Melvivex.Shadow.Client.Invoices.Providers;
using Melvivex.Shadow.DataAccess.Vp;
using Melvivex.Shadow.DataAccess.Vp.Services;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Qb.Tests.DataAccess.Vp;
using RalveVio.Core.Log;
using Xunit;

namespace Melvivex.Shadow.Qb.Tests.Invoices
{
    public class DuplicateInvoiceProviderTests
    {
        [Fact]
        public void Only_the_QuickBooks_invoice_already_sent_up_is_found_on_the_web_with_its_web_id()
        {
            var suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
            var invoices = new InvoiceClient(WebService.Session, new LogManager());
            var customer = new Customer { Name = "Harbour Cafe " + suffix };
            new MelvivexCustomerPersister(new MetaService(WebService.Session, new LogManager()), new LogManager()).AddEntities(new[] { customer });
            var sent = new Invoice { Customer = customer, InvoiceNumber = "INV-" + suffix, TotalAmount = 80m, DocumentDate = DateTime.Today, DueDate = DateTime.Today.AddDays(14) };
            invoices.SendInvoice(sent);

            // Only MaxInvoiceAgeDays is set, to 30, which reaches back far enough for an invoice
            // dated today. The other limits stay at zero.
            var existing = new DuplicateInvoiceProvider(invoices, new DateRange { MaxInvoiceAgeDays = 30 }).GetExistingInvoices(new IInvoiceHeader[]
            {
                new Invoice { Customer = customer, InvoiceNumber = sent.InvoiceNumber, TotalAmount = 80m },
                new Invoice { Customer = customer, InvoiceNumber = "INV-" + suffix + "-2", TotalAmount = 80m }
            });

            Assert.Equal(sent.Id, existing.Single().Id);
            Assert.Equal(sent.InvoiceNumber, existing.Single().InvoiceNumber);
        }

        /// <summary>
        /// Settings with plain properties, and SaveAttempt does nothing.
        /// </summary>
        private sealed class DateRange : IDateRangeSettings
        {
            public int MaxInvoiceAgeDays { get; set; }
            public int MaxBillAgeDays { get; set; }
            public int MaxPaymentAgeDays { get; set; }
            public int MaxVendorGlInvoicedDays { get; set; }
            public int MaxPaymentCommandAgeDays { get; set; }
            public void SaveAttempt() { }
        }
    }
}
