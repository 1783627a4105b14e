/*
 * Runs the data-access clients against the shared signed-in session of the test web service and
 * checks what comes back. It covers bills, vendors and their links, key-value storage, receipt
 * remittances, payments and a service error. Each test writes its own records and then finds them
 * again by a name, number or key carrying the instance's suffix. That matters because the session
 * is shared and keeps data from earlier tests and runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Melvivex.Shadow.DataAccess.Vp;
using Melvivex.Shadow.DataAccess.Vp.Services;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;
using Xunit;
using VpModel = Melvivex.Shadow.Domain.Vp.DataModel;

namespace Melvivex.Shadow.Qb.Tests.DataAccess.Vp
{
    /// <summary>
    /// DataAccess.Vp's clients over a signed-in session on the web service stand-in.
    /// </summary>
    public class WebServiceClientTests
    {
        /// <summary>
        /// Used as the vendor id of bills and the address-book id of payments, so the service must
        /// already know this vendor.
        /// </summary>
        private static readonly Guid VendorId = new Guid(WebService.VendorId);
        private readonly IVpSession _session = WebService.Session;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own 8 hex characters.
        /// That keeps every Single lookup below from matching records left by other tests or runs.
        /// </summary>
        private readonly string _suffix = Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public void Bills_synced_up_are_listed_as_open_payables_with_their_amounts()
        {
            var invoices = new InvoiceClient(_session, new LogManager());
            var number = "PM-" + _suffix;

            var synced = invoices.SyncBills(new[]
            {
                new Bill { Vendor = new Vendor { Id = VendorId }, InvoiceNumber = number, TotalAmount = 412.50m, DocumentDate = DateTime.Today, DueDate = DateTime.Today.AddDays(30), Description = "Copy paper" }
            });
            var provider = new OpenBillsProvider(invoices, new LogManager());
            // The lookup is by invoice number, so bills other tests left open on the session are
            // ignored.
            var listed = provider.GetBills(30).Single(x => x.InvoiceNumber == number);
            // The Description assertion below reads listed only after this call.
            provider.GetBillDetails(listed);

            Assert.Equal(synced.Single().Id, listed.Id);
            Assert.Equal(VendorId, listed.Vendor.Id);
            Assert.Equal(412.50m, listed.TotalAmount);
            // A balance equal to the total means nothing has been paid on the new bill.
            Assert.Equal(412.50m, listed.BalanceDue);
            Assert.Equal("Copy paper", listed.Description);
        }

        [Fact]
        public void A_vendor_added_and_linked_is_listed_with_its_link()
        {
            var meta = new MetaService(_session, new LogManager());
            var melvivexVendor = new Vendor { Name = "Ink Works " + _suffix };
            var quickBooksVendor = new Vendor { Name = melvivexVendor.Name, ClientReferenceId = "8000-" + _suffix };

            // Adding the vendor fills in melvivexVendor.Id, which the link on the next line and
            // the assertions below rely on, so this must come first.
            new MelvivexVendorPersister(meta, new LogManager()).AddEntities(new[] { melvivexVendor });
            new VendorUpLinkingService(new VendorLinkingService(meta)).LinkEntity(quickBooksVendor, melvivexVendor);
            // The listing comes from a separate provider, so the link is checked as the service
            // stores it, not on the objects passed in.
            var listed = new MelvivexVendorProvider(new CompanyInfoProxy(_session)).GetAllVendors().Single(x => x.Name == melvivexVendor.Name);

            Assert.NotNull(melvivexVendor.Id);
            Assert.Equal(melvivexVendor.Id, listed.Id);
            Assert.Equal(quickBooksVendor.ClientReferenceId, listed.ClientReferenceId);
            Assert.Equal(LinkStatus.Linked, listed.LinkStatus);
        }

        [Fact]
        public void Storage_reads_back_a_saved_value_and_nothing_for_an_unknown_key()
        {
            var storage = new GenericStorageService(_session, new LogManager());

            storage.Save("RecentSyncTimes-" + _suffix, new[] { "Bills", "Payments" });

            Assert.Equal(new[] { "Bills", "Payments" }, storage.Get<string[]>("RecentSyncTimes-" + _suffix));
            // An unknown key yields null rather than an exception.
            Assert.Null(storage.Get<string[]>("Unknown-" + _suffix));
        }

        [Fact]
        public void A_receipt_remittance_longer_than_a_page_is_read_page_by_page_to_its_end()
        {
            var customer = new Customer { Name = "Corner Shop " + _suffix };
            // Persisting the customer first gives it the Id that the receipt's AddressBookId reads
            // through customer.Id.Value.
            new MelvivexCustomerPersister(new MetaService(_session, new LogManager()), new LogManager()).AddEntities(new[] { customer });
            var receipts = new PaymentReceiptClient(_session, new LogManager());
            // The 501 remittance lines of 1 each add up to the receipt's Amount of 501.
            receipts.SendReceipt(new VpModel.ReceivablesPaymentModel
            {
                AddressBookId = customer.Id.Value, Amount = 501m, PaymentDate = DateTime.Today, ReceivedDate = DateTime.Today, ReferenceNumber = "R-" + _suffix,
                InvoiceRemittances = Enumerable.Range(1, 501).Select(i => (VpModel.PaymentInvoiceReferenceModel)new VpModel.PaymentReceiptInvoiceReferenceModel { InvoiceNumber = "I-" + i, AmountApplied = 1m }).ToList()
            });
            var sent = receipts.GetPaymentReceipts(DateTime.Today.AddDays(-1)).Single(x => x.ReferenceNumber == "R-" + _suffix);

            // Running the read on another task lets the 30-second wait below fail the test if the
            // paging never ends, instead of hanging the run.
            var read = System.Threading.Tasks.Task.Run(() => receipts.GetPaymentReceiptRemittance(new Guid(sent.Id)).Select(x => x.InvoiceNumber).ToArray());

            Assert.True(read.Wait(TimeSpan.FromSeconds(30)), "The remittance was still being read.");
            // Assert.Equal compares the sequences in order, so the pages must be joined back as
            // I-1 through I-501 with no gap or repeat.
            Assert.Equal(Enumerable.Range(1, 501).Select(i => "I-" + i), read.Result);
        }

        [Fact]
        public void Payments_of_one_date_chunk_beyond_a_page_are_all_listed()
        {
            var payments = new PaymentClient(_session);
            payments.SendPaymentsToMelvivex(Enumerable.Range(1, 501).Select(i => new VpModel.PostPaymentResource
            {
                AddressBookId = VendorId, ReferenceNumber = "P-" + _suffix + "-" + i, PaymentDate = DateTime.Today, Amount = 1m, Remittance = new VpModel.PostPaymentResourceRemittance[0]
            }).ToList());

            // Filtering on the suffix prefix drops payments other runs left on the session. The
            // order of the check below requires the listing to keep send order.
            var listed = payments.ListPayments(1).Item.Select(x => x.CheckNumber).Where(x => x.StartsWith("P-" + _suffix + "-"));

            Assert.Equal(Enumerable.Range(1, 501).Select(i => "P-" + _suffix + "-" + i), listed);
        }

        [Fact]
        public void Voiding_an_unknown_bill_ends_in_the_service_error()
        {
            var invoices = new InvoiceClient(_session, new LogManager());
            var id = Guid.NewGuid();

            var error = Assert.Throws<VpApiErrorException>(() => invoices.VoidBills(new List<Bill> { new Bill { Id = id } }));

            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
            // The single error message must name the bill id that was not found.
            Assert.Contains(id.ToString(), error.ErrorResponse.Messages.Single().Message);
        }
    }
}
