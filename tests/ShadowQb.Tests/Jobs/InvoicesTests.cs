/*
 * Drives the two invoice jobs end to end through Job: each test seeds the QuickBooks company file
 * with repositories or raw qbXML, seeds the web side through its service clients, starts a tile
 * with job.Run, works the view models the workflow shows in turn, and reads both sides back. The
 * download test links a web customer to a QuickBooks customer, sends two receivables, maps every
 * line to a QuickBooks item in the selection view, and checks the added invoices' items, tax codes
 * and subtotal. The upload test adds two QuickBooks invoices, one under a sub-customer,
 * deactivates their tax code, and checks the web listing, the customer created on the web, and
 * that a second run offers neither. Tests in the "Start" collection share one fixture and xUnit
 * does not run them in parallel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Interop.QBFC11;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Invoices.ViewModels;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.DataAccess.Vp;
using Melvivex.Shadow.DataAccess.Vp.Services;
using Melvivex.Shadow.Domain;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Service;
using Melvivex.Shadow.ViewModels;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;
using Xunit;
using Customer = Melvivex.Shadow.Domain.Sync.Customer;
using Invoice = Melvivex.Shadow.Domain.Sync.Invoice;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// The invoice jobs as a signed-in user starts them from the receivables tiles of the home
    /// view, on a QuickBooks company file of the stand-in and the web service stand-in.
    /// </summary>
    [Collection("Start")]
    public class InvoicesTests
    {
        [Fact]
        public void TwoWebReceivablesForALinkedCustomerComeDownAsQuickBooksInvoicesWithTheirLinesTaxAndTotals()
        {
            using (var job = new Job())
            {
                // Six hex digits of a new Guid (the "N" format has no hyphens) make the customer
                // name and invoice numbers unique to this run, so the filters below skip rows
                // other tests left on the shared services.
                var suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
                // The returned ListId is the key the web customer is linked to below and the
                // filter used to read the invoices back at the end.
                var qbCustomer = new CustomerRepository(job.Qb, Messenger.Default).Add(new CustomerAdd { Name = "Corner Shop " + suffix, BillAddress = new Melvivex.Shadow.Domain.Qb.XmlSchema.Address() });
                // Every downloaded line is later mapped to this Shelving item in the selection
                // view, and its full name is expected on each QuickBooks line.
                job.QbXml("<ItemServiceAddRq><ItemServiceAdd><Name>Shelving</Name></ItemServiceAdd></ItemServiceAddRq>");
                // QbXml returns the first ListID of the response, so taxable and nonTaxable hold
                // the new codes' ids, expected on the taxable and untaxed lines respectively.
                var taxable = job.QbXml("<SalesTaxCodeAddRq><SalesTaxCodeAdd><Name>Tax</Name><IsTaxable>true</IsTaxable></SalesTaxCodeAdd></SalesTaxCodeAddRq>");
                var nonTaxable = job.QbXml("<SalesTaxCodeAddRq><SalesTaxCodeAdd><Name>Non</Name><IsTaxable>false</IsTaxable></SalesTaxCodeAdd></SalesTaxCodeAddRq>");
                // An 8.25 % tax item, the same rate as the web invoices' TaxPercentage; its ListID
                // is expected as each invoice's ItemSalesTaxRef.
                var rate = job.QbXml("<ItemSalesTaxAddRq><ItemSalesTaxAdd><Name>State</Name><TaxRate>8.25</TaxRate></ItemSalesTaxAdd></ItemSalesTaxAddRq>");
                // Sets the rate item and both codes as the company's sales tax defaults; the
                // assertions at the end expect exactly these three ids on the invoices.
                job.QbXml("<PreferencesAddRq><PreferencesAdd><SalesTaxPreferences><DefaultItemSalesTaxRef><ListID>" + rate + "</ListID></DefaultItemSalesTaxRef>"
                    + "<DefaultTaxableSalesTaxCodeRef><ListID>" + taxable + "</ListID></DefaultTaxableSalesTaxCodeRef><DefaultNonTaxableSalesTaxCodeRef><ListID>" + nonTaxable + "</ListID></DefaultNonTaxableSalesTaxCodeRef></SalesTaxPreferences></PreferencesAdd></PreferencesAddRq>");
                // The web customer takes the QuickBooks name, which the selection filter below
                // matches on.
                var customer = new Customer { Name = qbCustomer.Name };
                new MelvivexCustomerPersister(new MetaService(job.Vp, new LogManager()), new LogManager()).AddEntities(new[] { customer });
                // LinkCustomer reads customer.Id.Value, so AddEntities must have set the Id or
                // this throws.
                new MetaService(job.Vp, new LogManager()).LinkCustomer(customer.Id.Value, qbCustomer.ListId);
                // Two receivables of the linked customer on the web, 8.25 % tax on the first line.
                var invoices = new InvoiceClient(job.Vp, new LogManager());
                // The two numbers sort as W1 before W2, the order the read-back comparison
                // expects.
                foreach (var number in new[] { "W1-" + suffix, "W2-" + suffix })
                {
                    // Shelf: 2 × 60 = 120, plus 8.25 % of 120 = 9.90 tax, gives 129.90; Fitting: 1
                    // × 20 = 20 with no tax.
                    invoices.SendInvoice(new Invoice
                    {
                        Customer = customer, InvoiceNumber = number, DocumentDate = DateTime.Today, DueDate = DateTime.Today.AddDays(30), TotalAmount = 129.90m, TaxPercentage = 8.25m,
                        LineItems = new[]
                        {
                            new InvoiceLineItem { Description = "Shelf", Quantity = 2, UnitPrice = 60m, IsTaxable = true, TaxAmount = 9.90m, TotalAmount = 129.90m },
                            new InvoiceLineItem { Description = "Fitting", Quantity = 1, UnitPrice = 20m, TotalAmount = 20m }
                        }
                    });
                }

                // The returned Task is the tile's run; it is waited on only after the results view
                // has been completed.
                var run = job.Run(SyncType.DownloadInvoices);
                // Blocks until the workflow shows this view model, and throws TimeoutException
                // naming what is shown instead.
                var selection = job.Shown<InvoicesDownSelectionViewModel>();
                // Matching on the customer name ignores receivables of other customers on the
                // shared web service.
                var offered = selection.Items.Where(i => i.Item.CustomerName == customer.Name).ToArray();
                Assert.Equal(2, offered.Length);
                foreach (var item in offered)
                {
                    // If no item is named Shelving the thrown message lists every sellable item's
                    // name and reference id; SingleOrDefault itself throws if there are two.
                    foreach (var line in item.Item.LineItems.ToArray())
                        line.PackageItem = selection.SellableItems.SingleOrDefault(p => p.Name == "Shelving") ?? throw new Exception("items: " + string.Join(",", selection.SellableItems.Select(p => p.Name + "/" + p.ClientReferenceId)));
                    item.Selected = true;
                }
                // Commands run on the UI thread, as a click does.
                Start.Ui.Invoke(() => selection.CompleteCommand.Execute(null));
                var results = job.Shown<InvoicesDownResultsViewModel>();
                // A failure message names the invoice and its info message.
                Assert.All(results.ReceiveInvoiceResults, r => Assert.True(r.Succeeded, r.InvoiceNumber + ": " + r.InfoMessage));
                Start.Ui.Invoke(() => results.CompleteCommand.Execute(null));
                // Gives the run up to 30 seconds to end before QuickBooks is read.
                run.Wait(TimeSpan.FromSeconds(30));

                // Reads every invoice of the linked QuickBooks customer, with its lines.
                var added = new InvoiceRepository(job.Qb, job.Settings).Select(new InvoiceQueryCriteria { CustomerIds = new[] { qbCustomer.ListId }, IncludeLineItems = true }).ToArray();
                // Sorting the numbers makes the check independent of the order QuickBooks returns
                // the invoices in.
                Assert.Equal(new[] { "W1-" + suffix, "W2-" + suffix }, added.Select(i => i.RefNumber).OrderBy(n => n));
                foreach (var invoice in added)
                {
                    Assert.Equal(rate, invoice.ItemSalesTaxRef.ListId);
                    // Each line reads item/description/quantity as int/amount/tax code: Shelf is 2
                    // × 60 = 120.00 on the taxable code, Fitting 1 × 20 = 20.00 on the untaxed
                    // one.
                    Assert.Equal(new[] { "Shelving/Shelf/2/120.00/" + taxable, "Shelving/Fitting/1/20.00/" + nonTaxable },
                        invoice.Lines.Select(l => l.ItemRef.FullName + "/" + l.Desc + "/" + (int)l.Quantity + "/" + l.Amount + "/" + l.SalesTaxCodeRef.ListId));
                    // 120 + 20 = 140: the subtotal leaves the 9.90 tax out.
                    Assert.Equal(140m, invoice.Subtotal);
                }
            }
        }

        [Fact]
        public void TwoQuickBooksInvoicesGoUpAndTheWebListsThemAndASecondRunOffersNeitherAgain()
        {
            using (var job = new Job())
            {
                var suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
                var qbCustomer = new CustomerRepository(job.Qb, Messenger.Default).Add(new CustomerAdd { Name = "Harbour Cafe " + suffix, Email = "cafe@harbour.example", BillAddress = new Melvivex.Shadow.Domain.Qb.XmlSchema.Address() });
                // A job of the customer with no bill address of its own, which QuickBooks leaves out: its invoice goes up under the customer.
                var qbJob = job.QbXml("<CustomerAddRq><CustomerAdd><Name>Harbour Kiosk " + suffix + "</Name><ParentRef><ListID>" + qbCustomer.ListId + "</ListID></ParentRef></CustomerAdd></CustomerAddRq>");
                // The invoice lines below refer to this item by its FullName, Coffee.
                job.QbXml("<ItemServiceAddRq><ItemServiceAdd><Name>Coffee</Name></ItemServiceAdd></ItemServiceAddRq>");
                // Both invoice lines use this code; it is made inactive before the run.
                var taxCode = job.QbXml("<SalesTaxCodeAddRq><SalesTaxCodeAdd><Name>Tax</Name><IsTaxable>true</IsTaxable></SalesTaxCodeAdd></SalesTaxCodeAddRq>");
                // Q1 goes on the customer itself and Q2 on its sub-customer; each has one line of
                // 4 × 12.50 = 50.00, the total later expected on the web.
                foreach (var (number, customerId) in new[] { ("Q1-" + suffix, qbCustomer.ListId), ("Q2-" + suffix, qbJob) })
                    job.QbXml("<InvoiceAddRq><InvoiceAdd><CustomerRef><ListID>" + customerId + "</ListID></CustomerRef><TxnDate>" + DateTime.Today.ToString("yyyy-MM-dd") + "</TxnDate><RefNumber>" + number + "</RefNumber><DueDate>" + DateTime.Today.AddDays(30).ToString("yyyy-MM-dd") + "</DueDate>"
                        + "<InvoiceLineAdd><ItemRef><FullName>Coffee</FullName></ItemRef><Desc>Beans</Desc><Quantity>4</Quantity><Rate>12.50</Rate><Amount>50.00</Amount><SalesTaxCodeRef><ListID>" + taxCode + "</ListID></SalesTaxCodeRef></InvoiceLineAdd></InvoiceAdd></InvoiceAddRq>");
                // The lines' sales tax code has been made inactive since.
                job.QbXml("<SalesTaxCodeModRq><SalesTaxCodeMod><ListID>" + taxCode + "</ListID><EditSequence>" + new TaxRepository(job.Qb).Select(new SalesTaxCodeQueryCriteria { ListIds = new[] { taxCode } }).Single().EditSequence
                    + "</EditSequence><IsActive>false</IsActive></SalesTaxCodeMod></SalesTaxCodeModRq>");

                // The upload run starts and waits in the selection view.
                var run = job.Run(SyncType.UploadInvoices);
                var selection = job.Shown<InvoiceSelectionViewModel>();
                // Only this run's invoices end with the suffix.
                var offered = selection.Items.Where(i => i.Item.InvoiceNumber.EndsWith(suffix)).ToArray();
                // On failure the message lists every offered invoice with its alert and every
                // QuickBooks invoice with balance and date, to show why one was left out.
                Assert.True(2 == offered.Length, string.Join(",", selection.Items.Select(i => i.Item.InvoiceNumber + "/" + i.Item.AlertMessage)) + " qb: " + string.Join(",", new InvoiceRepository(job.Qb, job.Settings).Select(new InvoiceQueryCriteria()).Select(i => i.RefNumber + "/" + i.BalanceRemaining + "/" + i.TxnDate)));
                foreach (var item in offered)
                    item.Selected = true;
                Start.Ui.Invoke(() => selection.CompleteCommand.Execute(null));
                var results = job.Shown<InvoicesUpResultsViewModel>();
                // A failure names the invoice and its send error.
                Assert.All(results.SendInvoiceResults, r => Assert.True(r.Succeeded, r.InvoiceNumber + ": " + r.SendErrorMessage));
                Start.Ui.Invoke(() => results.CompleteCommand.Execute(null));
                run.Wait(TimeSpan.FromSeconds(30));

                // Lists the web's invoices since yesterday, narrowed to this run's two.
                var listed = new InvoiceClient(job.Vp, new LogManager()).GetInvoiceIdentifiers(DateTime.Today.AddDays(-1)).Where(i => i.InvoiceNumber.EndsWith(suffix)).ToArray();
                Assert.Equal(new[] { "Q1-" + suffix, "Q2-" + suffix }, listed.Select(i => i.InvoiceNumber).OrderBy(n => n));
                Assert.All(listed, i => Assert.Equal(50m, i.TotalAmount));
                // The customer went up with them, under its QuickBooks name.
                Assert.Equal(qbCustomer.Name, Assert.Single(job.Resolve<Melvivex.Shadow.Domain.Vp.Services.ICompanyInfoService>().ListCustomers(), c => c.ClientReferenceId == qbCustomer.ListId).Name);

                // A second run of the same tile on the same company file.
                run = job.Run(SyncType.UploadInvoices);
                // Passing the first selection makes Shown wait for a new instance, so the old view
                // model is not mistaken for the second run's.
                var again = job.Shown<InvoiceSelectionViewModel>(selection);
                Assert.DoesNotContain(again.Items, i => i.Item.InvoiceNumber.EndsWith(suffix));
                // Cancelling ends the second run with nothing sent; disposing the job then closes
                // both sessions.
                Start.Ui.Invoke(() => again.CancelCommand.Execute(null));
            }
        }
    }
}
