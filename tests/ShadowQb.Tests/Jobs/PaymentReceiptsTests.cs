/*
 * Runs the payment receipt jobs in both directions. Down: a web receipt paying 40.00 and 30.00 of
 * two QuickBooks invoices must become one received payment of 70.00 applied to both. Up: two
 * QuickBooks received payments each pay two 40.00 invoices, only the first of which is on the web.
 * The one whose customer has an e-mail address goes up, with its missing invoice sent along. The
 * other is held back with the stated reasons, and each lands in its own history file; a rerun must
 * not offer the sent one again. AddInvoice, Linked, Received and Receipt build the data each test
 * needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.DataAccess.Vp;
using Melvivex.Shadow.DataAccess.Vp.Services;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.Log;
using Xunit;
using Customer = Melvivex.Shadow.Domain.Sync.Customer;
using Invoice = Melvivex.Shadow.Domain.Sync.Invoice;
using Address = Melvivex.Shadow.Domain.Qb.XmlSchema.Address;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// The payment receipt jobs as a signed-in user starts them from their tiles on the home view,
    /// on a QuickBooks company file of the stand-in and the web service stand-in.
    /// </summary>
    [Collection("Start")]
    public class PaymentReceiptsTests
    {
        /// <summary>
        /// QuickBooks date fields here take text, so today's date is formatted once as yyyy-MM-dd
        /// for every request of the class.
        /// </summary>
        private static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");

        [Fact]
        public void AWebReceiptPayingTwoInvoicesComesDownAsOneReceivedPaymentAppliedToBoth()
        {
            using (var job = new Job())
            {
                var suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
                var qbCustomer = new CustomerRepository(job.Qb, Messenger.Default).Add(new CustomerAdd { Name = "Harbour Cafe " + suffix, BillAddress = new Address() });
                // Two invoices of 40.00 each, through AddInvoice.
                var first = AddInvoice(job, qbCustomer, "A-" + suffix);
                var second = AddInvoice(job, qbCustomer, "B-" + suffix);
                // The web customer is linked only after the QuickBooks invoices exist.
                var customer = Linked(job, qbCustomer);
                var receipts = job.Resolve<IPaymentReceiptService>();
                // The receipt applies 40.00 to the first invoice and 30.00 to the second, 70.00 in
                // all.
                receipts.SendReceipt(Receipt(customer, "R-" + suffix, first.RefNumber, second.RefNumber));

                var run = job.Run(SyncType.DownloadPaymentReceipts);
                var selection = job.Shown<PaymentReceiptsSelectionViewModel>();
                var offered = selection.Items.Single(x => x.Item.ReferenceNumber == "R-" + suffix);
                // The receipt must be valid; its alert message is the failure text.
                Assert.True(offered.IsValid, offered.Item.AlertMessage);
                offered.Selected = true;
                Start.Ui.Invoke(() => selection.CompleteCommand.Execute(null));
                var results = job.Shown<PaymentReceiptsDownResultsViewModel>();
                Assert.Equal(1, results.ResultsSummary.CountSent);
                Start.Ui.Invoke(() => results.CompleteCommand.Execute(null));
                run.Wait(TimeSpan.FromSeconds(30));

                // Exactly one received payment may exist for the customer.
                var payment = Assert.Single(new ReceivedPaymentRepository(job.Qb).Select(new ReceivedPaymentQueryCriteria { IncludeLineItems = true, CustomerIds = new[] { qbCustomer.ListId } }));
                Assert.Equal("R-" + suffix, payment.RefNumber);
                // 40 + 30 = 70.
                Assert.Equal(70m, payment.TotalAmount);
                // The payment applies 40.00 to the first invoice and 30.00 to the second, in that
                // order, matched by transaction id.
                Assert.Equal(new[] { first.TransactionId + " 40.00", second.TransactionId + " 30.00" }, payment.AppliedToTxnRet.Select(x => x.TxnID + " " + x.Amount.ToString("0.00")));
            }
        }

        [Fact]
        public void AQuickBooksReceivedPaymentGoesUpWithItsInvoiceOnceAndOneWhoseInvoiceCannotBeLinkedIsHeldBack()
        {
            using (var job = new Job())
            {
                var suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
                // Each receipt pays an invoice the web holds open and one it lacks; the second
                // customer has no e-mail, so its invoice cannot go up and stays unlinked.
                var sent = Received(job, "Dock Bakery " + suffix, "orders@dockbakery.example", "U-" + suffix, "C-" + suffix, "D-" + suffix);
                var held = Received(job, "Quay Deli " + suffix, null, "V-" + suffix, "E-" + suffix, "F-" + suffix);

                // Snapshot of the history files before the run, so the Except below yields only
                // the files this run wrote.
                var before = Job.History();
                var run = job.Run(SyncType.UploadPaymentReceipts);
                var selection = job.Shown<PaymentReceiptsSelectionViewModel>();
                // Both receipts are offered, compared in sorted order.
                Assert.Equal(new[] { "U-" + suffix, "V-" + suffix }, selection.Items.Select(x => x.Item.ReferenceNumber).OrderBy(x => x));
                // Both count as valid at selection; the second is only refused when it is sent.
                Assert.All(selection.Items, x => Assert.True(x.IsValid, x.Item.AlertMessage));
                selection.AllItemsSelected = true;
                Start.Ui.Invoke(() => selection.CompleteCommand.Execute(null));
                var results = job.Shown<PaymentReceiptsDownResultsViewModel>();
                // One of the two is sent.
                Assert.Equal(1, results.ResultsSummary.CountSent);
                var failed = results.Results.Single(x => !x.IsSuccess);
                Assert.Equal("V-" + suffix, failed.PaymentReceipt.ReferenceNumber);
                // The receipt fails as a whole because one of its remittance lines is invalid.
                Assert.Equal("Remittance is not valid.", failed.FailureReason);
                // The F- invoice belongs to the customer without an e-mail address, so it cannot
                // be sent up and the line has no web invoice to apply to.
                var unlinked = failed.PaymentReceipt.Remittance.Single(x => x.InvoiceNumber == "F-" + suffix).AlertMessage;
                Assert.Contains("Invoice is not valid: The email for the customer is missing or invalid.", unlinked);
                Assert.Contains("Could not identify Melvivex invoice to apply", unlinked);
                // The history files of the run: the sent receipt in the success file, the held one in the failure file.
                var written = Job.History().Except(before).ToArray();
                // Single requires exactly one new success file and one new failure file.
                Assert.Contains("U-" + suffix, System.IO.File.ReadAllText(written.Single(x => x.EndsWith("_Success.csv"))));
                Assert.Contains("V-" + suffix, System.IO.File.ReadAllText(written.Single(x => x.EndsWith("_Failure.csv"))));
                Start.Ui.Invoke(() => results.CompleteCommand.Execute(null));
                run.Wait(TimeSpan.FromSeconds(30));

                var receipts = job.Resolve<IPaymentReceiptService>();
                // Only the U- receipt of this test may be on the web.
                var onWeb = receipts.GetPaymentReceipts(DateTime.Today.AddDays(-1)).Where(x => x.ReferenceNumber.EndsWith(suffix)).ToArray();
                Assert.Equal(new[] { "U-" + suffix }, onWeb.Select(x => x.ReferenceNumber));
                // Both lines of the sent receipt carry 40.00. Applied may be null, hence the
                // null-conditional format; the lines are sorted by invoice number.
                Assert.Equal(new[] { "C-" + suffix + " 40.00", "D-" + suffix + " 40.00" }, receipts.GetPaymentReceiptRemittance(new Guid(onWeb[0].Id)).Select(x => x.InvoiceNumber + " " + x.Applied?.ToString("0.00")).OrderBy(x => x));
                // The D- invoice was not on the web before the run, so it must have been sent up
                // with the receipt.
                Assert.Contains(new InvoiceClient(job.Vp, new LogManager()).GetInvoiceIdentifiers(DateTime.Today.AddDays(-1)), x => x.InvoiceNumber == "D-" + suffix);

                // A second upload run on the same data.
                job.Run(SyncType.UploadPaymentReceipts);
                // Only the U- receipt is checked for absence.
                var again = job.Shown(selection);
                Assert.DoesNotContain(again.Items, x => x.Item.ReferenceNumber == "U-" + suffix);
                Start.Ui.Invoke(() => again.CancelCommand.Execute(null));
            }
        }

        /// <summary>
        /// A customer, linked on the web, whose QuickBooks received payment pays 40.00 of each of two
        /// invoices; the web holds the first invoice only.
        /// </summary>
        private static string Received(Job job, string name, string email, string number, string onWeb, string notOnWeb)
        {
            // The e-mail address may be null, which is what keeps the second customer's invoice
            // from going up.
            var qbCustomer = new CustomerRepository(job.Qb, Messenger.Default).Add(new CustomerAdd { Name = name, Email = email, BillAddress = new Address() });
            var invoices = new[] { AddInvoice(job, qbCustomer, onWeb), AddInvoice(job, qbCustomer, notOnWeb) };
            // One received payment of 80.00 applying 40.00 to each invoice by transaction id.
            // Items is an object array, so each entry is cast.
            new ReceivedPaymentRepository(job.Qb).Add(new ReceivePaymentAdd
            {
                CustomerRef = new CustomerRef { ListId = qbCustomer.ListId }, TxnDate = Today, RefNumber = number, TotalAmount = "80.00",
                Items = invoices.Select(x => (object)new AppliedToTxnAdd { TxnID = new AppliedToTxnAddTxnID { Value = x.TransactionId }, PaymentAmount = "40.00" }).ToArray()
            });
            // Linked after the QuickBooks data exists, as in the first test.
            var customer = Linked(job, qbCustomer);
            // Only the first invoice is sent to the web, for 40.00, so the web lacks the second
            // one until the receipt goes up.
            new InvoiceClient(job.Vp, new LogManager()).SendInvoice(new Invoice { Customer = customer, InvoiceNumber = onWeb, TotalAmount = 40m, DocumentDate = DateTime.Today, DueDate = DateTime.Today });
            return number;
        }

        private static InvoiceRet AddInvoice(Job job, CustomerRet customer, string number)
        {
            // One line of 40.00 with no item; the added invoice is taken from the response's Item.
            return new InvoiceRepository(job.Qb, job.Settings).Add(new InvoiceAdd
            {
                CustomerRef = new CustomerRef { ListId = customer.ListId }, RefNumber = number, TxnDate = Today, DueDate = Today,
                Items = new object[] { new InvoiceLineAdd { Desc = "Catering", Amount = 40m } }
            }).Item;
        }

        /// <summary>The customer on the web, linked to the QuickBooks one.</summary>
        private static Customer Linked(Job job, CustomerRet qbCustomer)
        {
            var customer = new Customer { Name = qbCustomer.Name };
            new MelvivexCustomerPersister(new MetaService(job.Vp, new LogManager()), new LogManager()).AddEntities(new[] { customer });
            new MetaService(job.Vp, new LogManager()).LinkCustomer(customer.Id.Value, qbCustomer.ListId);
            return customer;
        }

        /// <summary>A receipt of the customer paying 40.00 of its first invoice and 30.00 of the next.</summary>
        private static ReceivablesPaymentModel Receipt(Customer customer, string number, params string[] invoices)
        {
            // Amount is 40 for one invoice and 70 otherwise, matching the two-invoice case.
            return new ReceivablesPaymentModel
            {
                AddressBookId = customer.Id.Value, Amount = invoices.Length == 1 ? 40m : 70m, PaymentDate = DateTime.Today, ReceivedDate = DateTime.Today, ReferenceNumber = number,
                InvoiceRemittances = invoices.Select((x, i) => (PaymentInvoiceReferenceModel)new PaymentReceiptInvoiceReferenceModel { InvoiceNumber = x, AmountApplied = 40m - 10m * i }).ToList()
            };
        }
    }
}
