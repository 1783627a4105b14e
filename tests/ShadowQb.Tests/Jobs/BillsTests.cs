/*
 * Runs the bill jobs end to end, the way a user steps through them. Seed adds a user and a company
 * with vendors and payables to Start.Server and returns a Job signed in to it. Each test then
 * builds QuickBooks records with job.QbXml and starts a sync with job.Run. It waits for each
 * window with job.Shown and completes it through its CompleteCommand on Start.Ui, in the order the
 * job shows them. Afterwards it reads QuickBooks through the repositories on job.Qb and the web
 * through clients on job.Vp. Vendor, Payable, Line and Id build the JSON seed with fixed ids.
 */
using System;
using System.IO;
using System.Linq;
using Melvivex.Shadow.Client.Bills.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.DataAccess.Vp;
using Melvivex.Shadow.DataAccess.Vp.Services;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Vp.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Newtonsoft.Json.Linq;
using RalveVio.Core.Log;
using Xunit;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// The bill jobs as a signed-in user starts them from the payables tiles of the home view, on a
    /// QuickBooks company file of the stand-in and a company of its own on the web service stand-in.
    /// </summary>
    [Collection("Start")]
    public class BillsTests
    {
        /// <param name="parentAccountInactive">QuickBooks already has the default expense account's parent, made inactive.</param>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void OpenPayablesOfALinkedAndAnUnlinkedVendorComeDownAsQuickBooksBillsAndACreditAsAVendorCreditWithTheUnlinkedVendorAdded(bool parentAccountInactive)
        {
            // Line totals give e1 = 4×25 + 1×20 = 120, e2 = 75.5, e3 = 2×20 = 40 and e4 = −15, the
            // negative one that comes down as a credit.
            using (var job = Seed(new JArray(Vendor("a2", "Paper Mill Ltd"), Vendor("a3", "Ink Works")), new JArray(
                Payable("e1", "a2", "PM-201", 3, Line("Copy paper", "Office Supplies", 4, 25m), Line("Delivery", null, 1, 20m)),
                Payable("e2", "a2", "PM-202", 2, Line("Envelopes", "Office Supplies", 1, 75.5m)),
                Payable("e3", "a3", "IW-9", 1, Line("Toner", null, 2, 20m)),
                Payable("e4", "a2", "PM-CR1", 1, Line("Returned paper", "Office Supplies", 1, -15m)))))
            {
                // QbXml returns the new record's id, which is compared with VendorRef.ListId
                // below.
                var paperMill = job.QbXml("<VendorAddRq><VendorAdd><Name>Paper Mill Ltd</Name></VendorAdd></VendorAddRq>");
                job.QbXml("<AccountAddRq><AccountAdd><Name>Office Supplies</Name><AccountType>Expense</AccountType></AccountAdd></AccountAddRq>");
                // Linking web vendor a2 to the QuickBooks vendor before the run leaves Ink Works
                // as the only unlinked row.
                new MetaService(job.Vp, new LogManager()).LinkVendor(Id("a2"), paperMill);
                // Only in the inactive case is the existing Unclassified account created, and its
                // id is then checked as the new expense account's parent.
                var parent = parentAccountInactive ? job.QbXml("<AccountAddRq><AccountAdd><Name>Unclassified</Name><IsActive>false</IsActive><AccountType>Expense</AccountType></AccountAdd></AccountAddRq>") : null;

                // Toner Depot gives the pairing window an existing QuickBooks vendor it could
                // offer for Ink Works.
                job.QbXml("<VendorAddRq><VendorAdd><Name>Toner Depot</Name></VendorAdd></VendorAddRq>");
                // Both terms exist, and the payables carry "Net 30", while every bill below is
                // expected to land on NET-30.
                job.QbXml("<StandardTermsAddRq><StandardTermsAdd><Name>Due on receipt</Name><StdDueDays>0</StdDueDays></StandardTermsAdd></StandardTermsAddRq>");
                job.QbXml("<StandardTermsAddRq><StandardTermsAdd><Name>NET-30</Name><StdDueDays>30</StdDueDays></StandardTermsAdd></StandardTermsAddRq>");

                // Ink Works has no QuickBooks vendor of its own: the user has it added rather than linked to Toner Depot.
                var run = job.Run(SyncType.BillsDown);
                var pairing = job.Shown<LinkVendorsViewModel>();
                var inkWorksRow = pairing.UnlinkedEntities.Single();
                Assert.Equal("Ink Works", inkWorksRow.UnlinkedEntity.Name);
                // The add choice is the available entry with no entity whose display name is the
                // program's add-to-QuickBooks text.
                inkWorksRow.AssignedEntity = inkWorksRow.AvailableEntities.Single(a => a.Entity == null && a.DisplayName == Melvivex.Shadow.Client.Integration.Properties.Resources.LinkEntitiesAddToQuickBooks);
                Start.Ui.Invoke(() => pairing.CompleteCommand.Execute(null));
                var selection = job.Shown<BillsDownSelectionViewModel>();
                // The credit PM-CR1 is offered alongside the three bills, sorted by ordinal string
                // order.
                Assert.Equal(new[] { "IW-9", "PM-201", "PM-202", "PM-CR1" }, selection.Items.Select(i => i.Item.Bill.InvoiceNumber).OrderBy(n => n));
                foreach (var item in selection.Items)
                    item.Selected = true;
                Start.Ui.Invoke(() => selection.CompleteCommand.Execute(null));
                var results = job.Shown<ReceiveBillsResultsViewModel>();
                // Each failing row reports its invoice number and info message.
                Assert.All(results.ReceiveBillResults, r => Assert.True(r.ReceiveStatus == ReceiveStatus.Success, r.InvoiceNumber + ": " + r.InfoMessage));
                Assert.Equal(4, results.ReceiveBillResults.Count());
                Start.Ui.Invoke(() => results.CompleteCommand.Execute(null));
                // The wait lets the job finish writing to QuickBooks before the repositories read
                // it.
                run.Wait(TimeSpan.FromSeconds(30));

                // The −15 payable becomes one vendor credit of 15.00 under its own number, on
                // Paper Mill's QuickBooks vendor.
                var credit = new VendorCreditRepository(job.Qb).Select(new VendorCreditQueryCriteria { IncludeLineItems = true }).Single();
                Assert.Equal("PM-CR1/" + paperMill + "/15.00", credit.RefNumber + "/" + credit.VendorRef.ListId + "/" + credit.CreditAmount.ToString("0.00"));
                var inkWorks = new VendorRepository(job.Qb).Find(new CompanyQueryCriteria()).Single(v => v.Name == "Ink Works");
                // Adding Ink Works to QuickBooks also stores its new ListId as the web vendor's
                // ClientReferenceId.
                Assert.Equal(inkWorks.ListId, job.Resolve<Melvivex.Shadow.Domain.Sync.Services.IMelvivexVendorProvider>().GetEntities().Single(v => v.Name == "Ink Works").ClientReferenceId);
                var bills = new BillRepository(job.Qb).Select(new BillQueryCriteria { IncludeLineItems = true }).OrderBy(b => b.RefNumber).ToArray();
                // Only three bills exist, because PM-CR1 went to the vendor credit rather than a
                // bill.
                Assert.Equal(new[] { "IW-9", "PM-201", "PM-202" }, bills.Select(b => b.RefNumber));
                Assert.Equal(new[] { inkWorks.ListId, paperMill, paperMill }, bills.Select(b => b.VendorRef.ListId));
                // Sorted by number, the dates follow each payable's daysAgo: IW-9 is 1 day ago,
                // PM-201 is 3 and PM-202 is 2.
                Assert.Equal(new[] { DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-2) }, bills.Select(b => b.TxnDate.Date));
                // The amounts due equal the seeded line totals, 40, 120 and 75.5.
                Assert.Equal(new[] { 40m, 120m, 75.5m }, bills.Select(b => b.AmountDue));
                Assert.All(bills, b => Assert.Equal("NET-30", b.TermsRef?.FullName));
                // A line whose item number names an account goes to it; one without, to the program's default expense account.
                Assert.Equal(new[] { "Office Supplies/100.00/Copy paper", "Melvivex Bill Check Payment Expense/20.00/Delivery" },
                    bills[1].ExpenseLineRet.Select(l => l.AccountRef.FullName + "/" + l.Amount.ToString("0.00") + "/" + l.Memo));
                // It sits under the parent account QuickBooks already had, made active again.
                if (parentAccountInactive)
                {
                    // Exactly one account with this name exists, under the Unclassified id
                    // returned when it was seeded. The next check finds exactly one Unclassified
                    // account, so no second one was made.
                    Assert.Equal(parent, Assert.Single(new AccountRepository(job.Qb).Find(new AccountQueryCriteria { AccountName = "Melvivex Bill Check Payment Expense" })).ParentRef.ListId);
                    Assert.True(Assert.Single(new AccountRepository(job.Qb).Find(new AccountQueryCriteria { AccountName = "Unclassified" })).IsActive);
                }
            }
        }

        [Fact]
        public void TwoSelectedQuickBooksOpenBillsGoUpAndTheWebListsThemAndTheCsvHoldsThemButNotTheOneLeftOutAndOneVoidedLaterIsVoidedOnTheWeb()
        {
            // The suffix keeps the vendor and bill numbers unique and lets the CSV lookup below
            // pick this run's file.
            var suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            using (var job = Seed(new JArray(), new JArray()))
            {
                var vendor = job.QbXml("<VendorAddRq><VendorAdd><Name>Harbour Timber " + suffix + "</Name></VendorAdd></VendorAddRq>");
                job.QbXml("<AccountAddRq><AccountAdd><Name>Materials</Name><AccountType>Expense</AccountType></AccountAdd></AccountAddRq>");
                // Each entry is "number/amount", split on '/' into RefNumber and Amount.
                foreach (var bill in new[] { "B1-" + suffix + "/80.00", "B2-" + suffix + "/45.25", "B3-" + suffix + "/10.00" })
                    job.QbXml("<BillAddRq><BillAdd><VendorRef><ListID>" + vendor + "</ListID></VendorRef><TxnDate>" + DateTime.Today.ToString("yyyy-MM-dd") + "</TxnDate><DueDate>" + DateTime.Today.AddDays(30).ToString("yyyy-MM-dd")
                        + "</DueDate><RefNumber>" + bill.Split('/')[0] + "</RefNumber><ExpenseLineAdd><AccountRef><FullName>Materials</FullName></AccountRef><Amount>" + bill.Split('/')[1] + "</Amount><Memo>Boards</Memo></ExpenseLineAdd></BillAdd></BillAddRq>");

                var run = job.Run(SyncType.BillsUp);
                var selection = job.Shown<BillsUpSelectionViewModel>();
                Assert.Equal(new[] { "B1-" + suffix, "B2-" + suffix, "B3-" + suffix }, selection.Items.Select(i => i.Item.InvoiceNumber).OrderBy(n => n));
                foreach (var item in selection.Items)
                    item.Selected = !item.Item.InvoiceNumber.StartsWith("B3");
                Start.Ui.Invoke(() => selection.CompleteCommand.Execute(null));
                var results = job.Shown<PushBillsResultsViewModel>();
                Assert.All(results.PushBillResults, r => Assert.True(r.SendStatus == SendStatus.Success, r.InvoiceNumber + ": " + r.InfoMessage));
                Assert.Equal(new[] { "B1-" + suffix, "B2-" + suffix }, results.PushBillResults.Select(r => r.InvoiceNumber).OrderBy(n => n));
                Start.Ui.Invoke(() => results.CompleteCommand.Execute(null));
                run.Wait(TimeSpan.FromSeconds(30));

                // This lists the company's open payables since yesterday as the web stores them.
                var listed = ((IInvoiceService)new InvoiceClient(job.Vp, new LogManager())).GetOpenInvoices(DateTime.Today.AddDays(-1), InvoiceDocumentType.Payables).ToArray();
                Assert.Equal(new[] { "B1-" + suffix + "/80.00", "B2-" + suffix + "/45.25" }, listed.Select(i => i.InvoiceNumber + "/" + i.InvoiceAmount.ToString("0.00")).OrderBy(n => n));
                // All CSV files under ApplicationData are searched recursively, and exactly one
                // may contain this run's suffix.
                var csv = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "*.csv", SearchOption.AllDirectories)
                    .Select(File.ReadAllText).Single(text => text.Contains(suffix));
                Assert.Contains("B1-" + suffix, csv);
                Assert.Contains("B2-" + suffix, csv);
                Assert.DoesNotContain("B3-" + suffix, csv);

                // B1 voided in QuickBooks: the next run offers it and voids it on the web.
                var b1 = new BillRepository(job.Qb).Select(new BillQueryCriteria { InvoiceNumbers = new[] { "B1-" + suffix } }).Single();
                // qbXML requires the bill's current EditSequence for a modify. The memo marks B1
                // as voided.
                job.QbXml("<BillModRq><BillMod><TxnID>" + b1.TransactionId + "</TxnID><EditSequence>" + b1.EditSequence + "</EditSequence><Memo>VOID: Boards</Memo></BillMod></BillModRq>");
                run = job.Run(SyncType.BillsUp);
                // The second run's windows are awaited with the first run's view models passed in.
                var again = job.Shown(selection);
                // B1 is offered because it was voided and B3 because it was never sent, while B2,
                // already up and unchanged, is not offered.
                Assert.Equal(new[] { "B1-" + suffix, "B3-" + suffix }, again.Items.Select(i => i.Item.InvoiceNumber).OrderBy(n => n));
                foreach (var item in again.Items)
                    item.Selected = item.Item.InvoiceNumber.StartsWith("B1");
                Start.Ui.Invoke(() => again.CompleteCommand.Execute(null));
                var voided = job.Shown(results);
                Assert.All(voided.PushBillResults, r => Assert.True(r.SendStatus == SendStatus.Success, r.InvoiceNumber + ": " + r.InfoMessage));
                Start.Ui.Invoke(() => voided.CompleteCommand.Execute(null));
                run.Wait(TimeSpan.FromSeconds(30));
                // After the void, B2 is the only open payable left on the web.
                Assert.Equal(new[] { "B2-" + suffix }, ((IInvoiceService)new InvoiceClient(job.Vp, new LogManager())).GetOpenInvoices(DateTime.Today.AddDays(-1), InvoiceDocumentType.Payables).Select(i => i.InvoiceNumber));
            }
        }

        /// <summary>A web user of a company of its own, with the given vendors and open payables, signed in to it.</summary>
        private static Job Seed(JArray vendors, JArray payables)
        {
            // A new user and company for each call keep the tests from seeing each other's web
            // data.
            var user = "bills." + Guid.NewGuid().ToString("N") + "@example.com";
            var company = Guid.NewGuid().ToString();
            // RecentSyncTimes is seeded as the JSON text of an empty array.
            Start.Server.AddSeed(new JObject
            {
                ["users"] = new JArray(new JObject { ["userName"] = user, ["password"] = "Secret1", ["companies"] = new JArray(company) }),
                ["companies"] = new JArray(new JObject { ["id"] = company, ["name"] = "Bills Test Company", ["vendors"] = vendors, ["payables"] = payables, ["storage"] = new JObject { ["RecentSyncTimes"] = "[]" } })
            });
            return new Job(user, company);
        }

        /// <summary>
        /// For example "a2" becomes a2000000-0000-4000-8000-000000000001. The key must be exactly
        /// two hex digits, or the Guid constructor throws.
        /// </summary>
        private static Guid Id(string key) => new Guid(key + "000000-0000-4000-8000-000000000001");

        private static JObject Vendor(string key, string name) => new JObject
        {
            ["Id"] = Id(key), ["Name"] = name, ["Address"] = new JObject { ["Line1"] = "1 Mill Road", ["City"] = "Springfield", ["StateProvince"] = "IL", ["PostalCode"] = "62701" }
        };

        /// <summary>
        /// InvoiceDate is daysAgo before today and DueDate 30 days after it. TotalAmount and
        /// Balance are both the sum of the lines, so e1 gives 120 with nothing paid.
        /// </summary>
        private static JObject Payable(string key, string vendor, string number, int daysAgo, params JObject[] lines) => new JObject
        {
            ["Id"] = Id(key),
            ["AddressBookId"] = Id(vendor),
            ["InvoiceNumber"] = number,
            ["InvoiceDate"] = DateTime.Today.AddDays(-daysAgo),
            ["DueDate"] = DateTime.Today.AddDays(30 - daysAgo),
            ["TotalAmount"] = lines.Sum(l => (decimal)l["TotalAmount"]),
            ["Balance"] = lines.Sum(l => (decimal)l["TotalAmount"]),
            ["Status"] = "New",
            ["Terms"] = "Net 30",
            ["LineItems"] = new JArray(lines)
        };

        /// <summary>
        /// A null itemNumber is kept as a JSON null, which sends the line to the default expense
        /// account. Otherwise it names the account. TotalAmount is quantity × unitPrice.
        /// </summary>
        private static JObject Line(string description, string itemNumber, decimal quantity, decimal unitPrice) => new JObject
        {
            ["Description"] = description,
            ["VendorItemNumber"] = itemNumber,
            ["Quantity"] = quantity,
            ["UnitPrice"] = unitPrice,
            ["TotalAmount"] = quantity * unitPrice
        };
    }
}
