/*
 * Checks two things about the vendor filter and bills up. First, a vendor marked as excluded in
 * the vendor filter is still excluded when a second Job reopens the same data path. Bills up then
 * offers that vendor's bill as invalid and sends only the other one. Second, a bills-up run writes
 * one history CSV whose name and rows match the run. Vendor seeds a QuickBooks account, vendor and
 * bill through qbXML, then creates the web vendor and links it to the QuickBooks ListID. BillsUp
 * drives the selection and results screens in order and then waits for the run.
 */
using System;
using System.Linq;
using Melvivex.Shadow.Client.Bills.ViewModels;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.FilterEntities.ViewModels;
using Melvivex.Shadow.Client.GeneralSettings.ViewModels;
using Melvivex.Shadow.DataAccess.Vp;
using Melvivex.Shadow.DataAccess.Vp.Services;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;
using Xunit;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// The vendor filter of the settings menu, and the bills up run that follows it, with the
    /// history file that run leaves.
    /// </summary>
    [Collection("Start")]
    public class FilterTests
    {
        [Fact]
        public void AVendorExcludedInTheFilterStaysExcludedAfterARestartAndItsBillIsLeftOutOfBillsUp()
        {
            // Six hex characters from a hyphen-free GUID. Every vendor and bill name of this test
            // ends with them, so rows left by other tests can be filtered out.
            var suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            // Declared outside the first using so the second Job can reopen the same path and look
            // for the same vendor id.
            string path, excluded;
            using (var job = new Job())
            {
                // Keeps the data path of this Job, so the second Job below reads what this one
                // stored, as a restart would.
                path = job.Path;
                // Vendor returns the QuickBooks ListID, which is the value the filter screen shows
                // as ClientReferenceId.
                excluded = Vendor(job, "Dock Fuel " + suffix, "E-" + suffix);
                Vendor(job, "Rope Works " + suffix, "K-" + suffix);

                job.SettingsMenu("Settings");
                job.Click(job.Shown<SettingsLandingViewModel>().SelectFilterEntities);
                job.Click(job.Shown<FilterLandingViewModel>().FilterVendors);
                var filter = job.Shown<VendorFilterSelectionViewModel>();
                // Single throws unless the new vendor appears exactly once in the filter list.
                filter.Entities.Single(v => v.ClientReferenceId == excluded).IsSyncExcluded = true;
                // Completing the filter is what stores the exclusion and returns to the settings
                // landing screen. Leaving the landing with Cancel afterwards does not undo it.
                job.Click(filter.CompleteCommand);
                var landing = job.Shown<SettingsLandingViewModel>();
                job.Click(landing.CancelCommand);
            }

            // A fresh Job on the stored path, so the filter state here can only come from what the
            // first Job persisted.
            using (var job = new Job(path: path))
            {
                job.SettingsMenu("Settings");
                job.Click(job.Shown<SettingsLandingViewModel>().SelectFilterEntities);
                job.Click(job.Shown<FilterLandingViewModel>().FilterVendors);
                var filter = job.Shown<VendorFilterSelectionViewModel>();
                // Only this test's vendors, picked by suffix, are compared, so exclusions left by
                // other tests don't count. Exactly the one excluded ListID must remain.
                Assert.Equal(new[] { excluded }, filter.Entities.Where(v => v.IsSyncExcluded && v.Name.EndsWith(suffix)).Select(v => v.ClientReferenceId));
                // Cancel leaves the stored filter unchanged before bills up runs.
                job.Click(filter.CancelCommand);
                var landing = job.Shown<SettingsLandingViewModel>();
                job.Click(landing.CancelCommand);

                var results = BillsUp(job, suffix, out var offered);
                // The excluded vendor's bill is still listed, but as invalid, so selecting all
                // does not send it.
                Assert.False(offered.Single(b => b.Item.InvoiceNumber == "E-" + suffix).IsValid);
                // Only the other vendor's bill appears among the pushed results.
                Assert.Equal(new[] { "K-" + suffix }, results.PushBillResults.Select(r => r.InvoiceNumber));
            }
        }

        [Fact]
        public void TheHistoryFileOfABillsUpRunHoldsItsRowsAndIsNamedForTheCompanyAndTheOutcome()
        {
            var suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            using (var job = new Job())
            {
                Vendor(job, "Sail Loft " + suffix, "H-" + suffix);
                // Snapshot of the existing history files. Except on the later snapshot then yields
                // only the files this run wrote.
                var before = Job.History();
                var results = BillsUp(job, suffix, out _);
                Assert.Equal(SendStatus.Sent, results.PushBillResults.Single().SendStatus);

                // Single requires the run to have written exactly one new file.
                var written = Job.History().Except(before).Single();
                // The program joins its history folder with Windows separators.
                Assert.Matches(@"^\d{8}_\d{6}_Acme Supplies_BillsToMelvivex_Success\.csv$", System.IO.Path.GetFileName(written).Split('\\').Last());
                var lines = System.IO.File.ReadAllLines(written);
                // A header line plus one row, for the single bill sent.
                Assert.Equal(2, lines.Length);
                Assert.Contains("Vendor", lines[0]);
                Assert.Contains("Sail Loft " + suffix, lines[1]);
                Assert.Contains("H-" + suffix, lines[1]);
            }
        }

        /// <summary>A QuickBooks vendor with one open bill, and its web company linked to it.</summary>
        private static string Vendor(Job job, string name, string billNumber)
        {
            // The bill's expense line refers to this account by its full name, so the account must
            // be added before the bill.
            job.QbXml("<AccountAddRq><AccountAdd><Name>Supplies</Name><AccountType>Expense</AccountType></AccountAdd></AccountAddRq>");
            // The returned value is used as the vendor's ListID, both in the bill and for linking.
            var listId = job.QbXml("<VendorAddRq><VendorAdd><Name>" + name + "</Name></VendorAdd></VendorAddRq>");
            // Bill dated today, due in 30 days, for 75.00. Its RefNumber is what bills up shows as
            // the invoice number.
            job.QbXml("<BillAddRq><BillAdd><VendorRef><ListID>" + listId + "</ListID></VendorRef><TxnDate>" + DateTime.Today.ToString("yyyy-MM-dd") + "</TxnDate><DueDate>" + DateTime.Today.AddDays(30).ToString("yyyy-MM-dd")
                + "</DueDate><RefNumber>" + billNumber + "</RefNumber><ExpenseLineAdd><AccountRef><FullName>Supplies</FullName></AccountRef><Amount>75.00</Amount></ExpenseLineAdd></BillAdd></BillAddRq>");
            var vendor = new Vendor { Name = name };
            var meta = new MetaService(job.Vp, new LogManager());
            // AddEntities assigns vendor.Id, which the next line reads with .Value.
            new MelvivexVendorPersister(meta, new LogManager()).AddEntities(new[] { vendor });
            // Links the web vendor to the QuickBooks ListID so bills up can match the bill to a
            // web company.
            meta.LinkVendor(vendor.Id.Value, listId);
            return listId;
        }

        /// <summary>Runs bills up from its tile, selecting every bill of the test that may be selected.</summary>
        private static PushBillsResultsViewModel BillsUp(Job job, string suffix, out SelectableItemViewModel<BillViewModel>[] offered)
        {
            var run = job.Run(SyncType.BillsUp);
            var selection = job.Shown<BillsUpSelectionViewModel>();
            // Keeps only this test's bills before everything is selected, so callers can inspect
            // what was offered.
            offered = selection.Items.Where(i => i.Item.InvoiceNumber.EndsWith(suffix)).ToArray();
            // Selects every item that may be selected; invalid items are not sent, as the first
            // test shows.
            selection.AllItemsSelected = true;
            job.Click(selection.CompleteCommand);
            var results = job.Shown<PushBillsResultsViewModel>();
            job.Click(results.CompleteCommand);
            // Waits up to 30 seconds for the run to end; the outcome of the wait is not checked
            // here.
            run.Wait(TimeSpan.FromSeconds(30));
            return results;
        }

    }
}
