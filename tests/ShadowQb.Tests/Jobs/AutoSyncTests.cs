/*
 * Runs one complete auto-sync. The web company is seeded with a vendor, a bank account, one open
 * payable and one closed check payment; the QuickBooks file gets a vendor and a bank account that
 * are linked to them; and only the bills down and payments down syncs are enabled. The hub is
 * started and the run begun on the UI thread, and the test polls the main region until the summary
 * appears. It then checks the bill and the bill payment check written to QuickBooks and the
 * summary rows and their files, closes the summary and waits for the run to end on the home view.
 */
using System;
using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.DataAccess.Vp;
using Melvivex.Shadow.DataAccess.Vp.Services;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.AutoSyncSettings;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.ViewModels;
using Newtonsoft.Json.Linq;
using RalveVio.Core.Log;
using Xunit;
using Address = Melvivex.Shadow.Domain.Qb.XmlSchema.Address;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// Auto-sync as the user starts it with "run now" on the home view: no screen of the syncs is
    /// answered, only the summary at the end is closed.
    /// </summary>
    [Collection("Start")]
    public class AutoSyncTests
    {
        [Fact]
        public void ARunWithBillsDownAndPaymentsDownEnabledWritesTheWebsBillAndItsPaymentIntoQuickBooksAndItsSummaryListsBoth()
        {
            // A fresh vendor id, account id, user and company on every run keep this seed apart
            // from the seeds of other tests on the same server.
            var vendorId = Guid.NewGuid();
            var accountId = Guid.NewGuid();
            var user = "autosync." + Guid.NewGuid().ToString("N") + "@example.com";
            var company = Guid.NewGuid().ToString();
            Start.Server.AddSeed(JObject.FromObject(new
            {
                users = new[] { new { userName = user, password = "Secret1", companies = new[] { company } } },
                companies = new[]
                {
                    new
                    {
                        id = company, name = "Auto-sync Company",
                        vendors = new[] { new { Id = vendorId, Name = "Quarry Co" } },
                        paymentAccounts = new[] { new { Id = accountId, Name = "Operating", BankName = "First Bank", AccountSuffix = "4321", IsActive = true, IsVerified = true, IsDefaultForPayment = true, NumberRequiredSignatures = 0 } },
                        payables = new[]
                        {
                            new
                            {
                                // Dates are relative to today, so the payable is due 25 days after
                                // the test runs.
                                Id = Guid.NewGuid(), AddressBookId = vendorId, InvoiceNumber = "AS-1", InvoiceDate = DateTime.Today.AddDays(-5), DueDate = DateTime.Today.AddDays(25),
                                TotalAmount = 100m, Balance = 100m, Status = "New", LineItems = new[] { new { Description = "Gravel", Quantity = 1m, UnitPrice = 100m, TotalAmount = 100m } }
                            }
                        },
                        payments = new[]
                        {
                            new
                            {
                                // The payment names the payable by its invoice number AS-1 and the
                                // vendor by its id, and it applies the full 100.00. Its check
                                // number 5101 is asserted later on the QuickBooks side.
                                Id = Guid.NewGuid(), SettlementId = Guid.NewGuid(), CheckNumber = "5101", PaymentMethod = "MelvivexPaperCheck", Status = "Closed", SubmitDate = DateTime.Today,
                                SentDate = DateTime.Today, Vendor = "Quarry Co", VendorId = vendorId, Amount = 100m, Account = "Operating", AccountId = accountId,
                                Remittance = new[] { new { Id = Guid.NewGuid(), InvoiceNumber = "AS-1", InvoiceAmount = 100m, InvoiceDate = DateTime.Today.AddDays(-5), AmountPaid = 100m, Discount = 0m, AmountApplied = 100m } },
                                PayeeAddress = new { Line1 = "9 Stone Lane", City = "Springfield", State = "IL", PostalCode = "62704" }
                            }
                        },
                        storage = new { RecentSyncTimes = "[]" }
                    }
                }
            }));
            using (var job = new Job(user, company))
            {
                // The web's vendor and bank account are linked to QuickBooks ones.
                var vendor = new VendorRepository(job.Qb).Add(new VendorAdd { Name = "Quarry Co", VendorAddress = new Address() });
                var checking = new AccountRepository(job.Qb).Add(new AccountAdd { Name = "Operating Checking", AccountType = AccountType.Bank });
                var meta = new MetaService(job.Vp, new LogManager());
                // These two links are what the asserts rely on: the web vendor to the QuickBooks
                // vendor's ListId, and the web payment account to the bank account's ListId.
                meta.LinkVendor(vendorId, vendor.ListId);
                meta.SetBankAccountLink(new BankAccountLinkPayload { MelvivexId = accountId, ClientReferenceId = checking.ListId });

                // Only bills down and payments down are enabled, as the auto-sync settings save them.
                var settings = job.Resolve<IAutoSyncSettings>();
                var autoSyncs = settings.GetAutoSyncSettings();
                foreach (var autoSync in autoSyncs)
                    autoSync.IsEnabled = autoSync.ControllerName == AutoSyncType.BillsDown || autoSync.ControllerName == AutoSyncType.PaymentsDown;
                // The settings are saved with the current AutoSyncTime, so only the enabled flags
                // change.
                settings.SaveAutoSyncSetting(autoSyncs, settings.AutoSyncTime);

                // The home view offers "run now"; the run is started as the daily timer's tick starts it.
                var hub = job.Resolve<Melvivex.Shadow.Service.IHubControllerFactory>().Resolve();
                Start.Ui.Invoke(() => hub.Run());
                var regions = job.Resolve<IMainWindowRegions>();
                var home = (HomeViewModel)regions.MainRegion;
                // This confirms that the saved settings reached the home view before the run
                // starts.
                Assert.True(home.HasUserEnabledAutoSync);
                // The returned task is kept and only waited on at the end, after the summary has
                // been closed.
                var run = Start.Ui.Invoke(() => hub.RunAutoSyncAsync());
                // Not an ObservableObject, so Job.Shown cannot wait for it.
                AutoSyncResultsViewModel summary = null;
                // Polls every 20 ms for up to 60 s. The summary shows up as the action state of a
                // workflow view in the main region.
                for (var until = DateTime.UtcNow.AddSeconds(60); summary == null && DateTime.UtcNow < until; System.Threading.Thread.Sleep(20))
                    summary = (regions.MainRegion as Melvivex.Shadow.Client.Integration.ViewModels.WorkflowViewModel)?.ActionState as AutoSyncResultsViewModel;
                Assert.NotNull(summary);

                var bill = new BillRepository(job.Qb).Select(new BillQueryCriteria { IncludeLineItems = true }).Single();
                // Ref number, vendor ListId and amount due are joined into one string, so a
                // mismatch shows all three at once.
                Assert.Equal("AS-1/" + vendor.ListId + "/100.00", bill.RefNumber + "/" + bill.VendorRef.ListId + "/" + bill.AmountDue.ToString("0.00"));
                var payment = new BillPaymentCheckRepository(job.Qb).Select(new BillPaymentCheckQueryCriteria { VendorIds = new[] { vendor.ListId } }).Single();
                // The check uses the linked bank account and is applied to the bill written in the
                // same run, so that bill has to exist before the payment is written.
                Assert.Equal("5101/" + checking.ListId + "/" + bill.TransactionId, payment.RefNumber + "/" + payment.BankAccountRef.ListId + "/" + payment.AppliedToTxnRet.Single().TxnID);

                // The summary has a row for each sync, with its count and total and the file of the records written.
                Assert.Equal(new[] { "Bills To QuickBooks/1/" + 100m.ToString("C") + "/0", "Payments To QuickBooks/1/" + 100m.ToString("C") + "/0" },
                    summary.Results.Select(r => r.SyncType + "/" + r.SuccessCount.Value + "/" + r.SuccessTotal.Value + "/" + r.ErrorCount.Value));
                Assert.Contains("Quarry Co,AS-1,", System.IO.File.ReadAllText(summary.Results[0].SuccessCount.FilePath));
                Assert.Contains(",5101,", System.IO.File.ReadAllText(summary.Results[1].SuccessCount.FilePath));
                // Closing the summary lets the awaited run go on to its end.
                job.Click(summary.CompleteCommand);
                // With the summary closed the update check runs: the web offers no newer package, the run ends on the home view.
                Assert.True(run.Wait(TimeSpan.FromSeconds(30)));
                Assert.Same(home, regions.MainRegion);
            }
        }
    }
}
