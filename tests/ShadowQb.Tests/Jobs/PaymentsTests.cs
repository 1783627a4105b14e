/*
 * Drives the payment jobs end to end: Company seeds a fresh web company (vendor Quarry Co, one
 * bank account, plus the payments or payables given) and signs in its own user, the helpers build
 * the QuickBooks side, then a tile is started and the shown view models are worked as a user
 * would. Payments-down tests check that a settled web payment becomes one bill payment check
 * applied to both bills with its discount, and that a payment on an unlinked bank account is held
 * back. Upload tests check that a to-be-printed check is sent once and marked, and that a numbered
 * check goes up once as history. The last test calls the remittance handler directly to check that
 * a bill's open balance caps what is applied.
 */
using System;
using System.Linq;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.Payments.ViewModels;
using Melvivex.Shadow.Client.Payments.ViewModels.PaymentHistory;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.DataAccess.Qb.Services;
using Melvivex.Shadow.DataAccess.Qb.Services.PaymentsIntoQuickBooks;
using Melvivex.Shadow.DataAccess.Vp.Services;
using Melvivex.Shadow.DataAccess.Vp;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.Domain.Vp.Services;
using Newtonsoft.Json.Linq;
using RalveVio.Core.Log;
using Xunit;
using Address = Melvivex.Shadow.Domain.Qb.XmlSchema.Address;
using Vendor = Melvivex.Shadow.Domain.Sync.Vendor;
using BankAccount = Melvivex.Shadow.Domain.Sync.BankAccount;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// The payment jobs as a signed-in user starts them from their tiles on the home view, each on
    /// its own company of the web service stand-in (one vendor, one bank account) and a fresh
    /// QuickBooks company file.
    /// </summary>
    [Collection("Start")]
    public class PaymentsTests
    {
        /// <summary>
        /// Static, so every company seeded by this class carries the same vendor and account ids,
        /// which Payment's JSON and Linked both refer to.
        /// </summary>
        private static readonly string VendorId = Guid.NewGuid().ToString();
        private static readonly string AccountId = Guid.NewGuid().ToString();
        /// <summary>
        /// Counts companies created; each new one gets the next number for its id.
        /// </summary>
        private static int _companies;

        /// <param name="discountAccountInactive">QuickBooks already has the discount account, made inactive.</param>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ASettledPaymentOfTwoBillsWithADiscountComesDownAsOneBillPaymentPayingBothWithTheDiscountOnTheDiscountAccount(bool discountAccountInactive)
        {
            // Payment 5001 of 148: Q-1 invoiced 100, paid 98 plus 2 discount (100 applied), and
            // Q-2 paid 50 in full; 98 + 50 = 148. Each theory case uses its own company name, so
            // each gets its own user.
            using (var job = Company(discountAccountInactive ? "down-inactive" : "down", new JObject { ["payments"] = new JArray(Payment("5001", 148m, Line("Q-1", 100m, 98m, 2m), Line("Q-2", 50m, 50m, 0m))) }))
            {
                // Adds the discount account under the name the check below looks for, already
                // inactive; Assert.Single there then requires that no second account of that name
                // was added.
                if (discountAccountInactive)
                    new AccountRepository(job.Qb).Add(new AccountAdd { Name = "VP Early Pay Discount Income", AccountType = AccountType.OtherIncome, IsActive = "false" });
                // QuickBooks has Quarry Co, a bank account to link the web account to, and the two
                // bills the remittance names.
                var vendor = AddVendor(job);
                var checking = AddAccount(job, "Operating Checking", AccountType.Bank);
                var bill1 = AddBill(job, vendor, "Q-1", "100.00");
                var bill2 = AddBill(job, vendor, "Q-2", "50.00");

                var run = job.Run(SyncType.PaymentsDown);
                // The run first asks for the vendor link and then the bank account link, each
                // answered by picking the QuickBooks entity of that name.
                Link(job, job.Shown<LinkEntitiesViewModel<Vendor, Vendor>>(), "Quarry Co");
                Link(job, job.Shown<LinkEntitiesViewModel<BankAccount, BankAccount>>(), "Operating Checking");
                var selection = job.Shown<SelectPaymentsDownViewModel>();
                // Single: the company holds exactly one payment.
                var offered = selection.Items.Single();
                // A failure shows the item's alert.
                Assert.True(offered.IsValid, offered.Item.AlertMessage);
                offered.Selected = true;
                Start.Ui.Invoke(() => selection.CompleteCommand.Execute(null));
                var results = job.Shown<PaymentsDownResultsViewModel>();
                Start.Ui.Invoke(() => results.CompleteCommand.Execute(null));
                // Fails the test unless the run ends within 30 seconds.
                Assert.True(run.Wait(TimeSpan.FromSeconds(30)));

                // Single: the one payment must come down as exactly one bill payment check.
                var payment = new BillPaymentCheckRepository(job.Qb).Select(new BillPaymentCheckQueryCriteria { VendorIds = new[] { vendor.ListId } }).Single();
                Assert.Equal("5001", payment.RefNumber);
                Assert.Equal(checking.ListId, payment.BankAccountRef.ListId);
                // Ordering by bill number lines the applied rows up as Q-1, Q-2.
                var applied = payment.AppliedToTxnRet.OrderBy(x => x.RefNumber).ToArray();
                Assert.Equal(new[] { bill1.TransactionId, bill2.TransactionId }, applied.Select(x => x.TxnID));
                // Q-1 gets 98 paid plus 2 discount, clearing its 100; Q-2 gets 50.
                Assert.Equal(new[] { 98m, 50m }, applied.Select(x => x.Amount));
                Assert.Equal(2m, applied[0].DiscountAmount);
                var discountAccount = Assert.Single(new AccountRepository(job.Qb).Find(new AccountQueryCriteria { AccountName = "VP Early Pay Discount Income" }));
                // Reads the raw stored check; removing whitespace between tags lets the Contains
                // match across pretty-printed XML.
                var stored = job.QbXmlResponse("<BillPaymentCheckQueryRq><TxnID>" + payment.TransactionId + "</TxnID><IncludeLineItems>true</IncludeLineItems></BillPaymentCheckQueryRq>");
                Assert.Contains("<DiscountAccountRef><ListID>" + discountAccount.ListId + "</ListID>", System.Text.RegularExpressions.Regex.Replace(stored, @">\s+<", "><"));
            }
        }

        [Fact]
        public void APaymentWhoseBankAccountIsNotLinkedIsHeldBack()
        {
            // One payment of 50 for Q-3, with no QuickBooks bank account to link it to.
            using (var job = Company("unlinked", new JObject { ["payments"] = new JArray(Payment("5002", 50m, Line("Q-3", 50m, 50m, 0m))) }))
            {
                var vendor = AddVendor(job);
                AddBill(job, vendor, "Q-3", "50.00");

                // QuickBooks has no bank account to link the web's account to.
                var run = job.Run(SyncType.PaymentsDown);
                // Only the vendor is linked; no bank account link view is answered.
                Link(job, job.Shown<LinkEntitiesViewModel<Vendor, Vendor>>(), "Quarry Co");
                var selection = job.Shown<SelectPaymentsDownViewModel>();
                var offered = selection.Items.Single();
                Assert.False(offered.IsValid);
                Assert.Contains("Bank Account is not linked to a Melvivex bank account.", offered.Item.AlertMessage);
                // Even with every item selected, the invalid payment must not be written.
                selection.AllItemsSelected = true;
                Start.Ui.Invoke(() => selection.CompleteCommand.Execute(null));
                Assert.True(run.Wait(TimeSpan.FromSeconds(30)));

                // No bill payment check was written for the vendor.
                Assert.Empty(new BillPaymentCheckRepository(job.Qb).Select(new BillPaymentCheckQueryCriteria { VendorIds = new[] { vendor.ListId } }));
            }
        }

        [Fact]
        public void ABillPaymentCheckOfALinkedVendorIsSentOnceWithItsAmountAndRemittanceAndMarkedSent()
        {
            // No payments or payables on the web: the check comes from QuickBooks.
            using (var job = Company("send", new JObject()))
            {
                // This vendor has a full address, unlike AddVendor's empty one.
                var vendor = new VendorRepository(job.Qb).Add(new VendorAdd
                {
                    Name = "Quarry Co",
                    VendorAddress = new Address { Address1 = "9 Stone Lane", City = "Springfield", StateOrProvince = "IL", PostalCode = "62704" }
                });
                // Both links exist before the run, so no link views are shown.
                var checking = Linked(job, vendor);
                var bill = AddBill(job, vendor, "Q-4", "120.00");
                // A 120.00 check marked to be printed, paying Q-4 in full.
                AddBillPayment(job, vendor, checking, bill, "120.00", DateTime.Today, ItemChoiceType18.IsToBePrinted, "true");

                var run = job.Run(SyncType.PaymentCommandsUp);
                var selection = job.Shown<PaymentSelectionViewModel>();
                var offered = selection.Items.Single();
                Assert.True(offered.IsValid, offered.Item.Payment.AlertMessage);
                offered.Selected = true;
                // This view sends through SendPaymentCommand rather than CompleteCommand.
                Start.Ui.Invoke(() => selection.SendPaymentCommand.Execute(null));
                var results = job.Shown<ResultsViewModel>();
                Start.Ui.Invoke(() => results.CompleteCommand.Execute(null));
                Assert.True(run.Wait(TimeSpan.FromSeconds(30)));

                var web = job.Resolve<IPaymentsService>();
                // The company's only payment on the web.
                var sent = web.ListPayments(60).Item.Single();
                Assert.Equal(120m, sent.Amount);
                Assert.Equal(VendorId, sent.VendorId.ToString());
                // The remittance is looked up by the payment's settlement id.
                var remittance = web.GetPaymentRemittance(sent.SettlementId).Item.Single();
                Assert.Equal("Q-4", remittance.InvoiceNumber);
                Assert.Equal(120m, remittance.AmountPaid);
                // After the run the check is no longer to be printed and carries the web's check
                // number as its RefNumber.
                var marked = new BillPaymentCheckRepository(job.Qb).Select(new BillPaymentCheckQueryCriteria { VendorIds = new[] { vendor.ListId } }).Single();
                Assert.False(marked.IsToBePrinted);
                Assert.Equal(sent.CheckNumber, marked.RefNumber);

                // The second run's Task is not kept; the new selection view must be empty.
                job.Run(SyncType.PaymentCommandsUp);
                var again = job.Shown(selection);
                Assert.Empty(again.Items);
            }
        }

        /// <param name="resultsClosed">The user closes the results instead of completing them: the run ends cancelled, with no sync time.</param>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnAlreadyPrintedChecksHistoryGoesUpOnce(bool resultsClosed)
        {
            // The web has Q-5 as an open payable of 80.
            var payables = new JArray(new JObject
            {
                ["Id"] = Guid.NewGuid(), ["AddressBookId"] = VendorId, ["InvoiceNumber"] = "Q-5", ["InvoiceDate"] = DateTime.Today.AddDays(-20),
                ["DueDate"] = DateTime.Today.AddDays(10), ["TotalAmount"] = 80m, ["Balance"] = 80m, ["Status"] = "New"
            });
            // Each theory case uses its own company name, so each gets its own user.
            using (var job = Company(resultsClosed ? "history-closed" : "history", new JObject { ["payables"] = payables }))
            {
                var vendor = AddVendor(job);
                var checking = Linked(job, vendor);
                var bill = AddBill(job, vendor, "Q-5", "80.00");
                // Already printed: check number 6001, dated two days ago, instead of a
                // to-be-printed mark.
                AddBillPayment(job, vendor, checking, bill, "80.00", DateTime.Today.AddDays(-2), ItemChoiceType18.RefNumber, "6001");

                var run = job.Run(SyncType.PaymentHistoriesUp);
                var selection = job.Shown<SelectPaymentHistoriesUpViewModel>();
                var offered = selection.Items.Single();
                Assert.True(offered.IsValid, offered.Item.AlertMessage);
                offered.Selected = true;
                Start.Ui.Invoke(() => selection.CompleteCommand.Execute(null));
                var results = job.Shown<PaymentHistoriesUpResultsViewModel>();
                // The last sync time is read before the results are closed or completed, to
                // compare afterwards.
                var synced = job.Resolve<IRecentSyncTimesService>().GetLastLocalSyncTimeForType(SyncType.PaymentHistoriesUp);
                Start.Ui.Invoke(() => (resultsClosed ? results.CancelCommand : results.CompleteCommand).Execute(null));
                // Waits on the handle rather than Task.Wait, which throws for a cancelled Task, as
                // the closed-results case ends.
                Assert.True(((IAsyncResult)run).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)));
                // Closing leaves the sync time unchanged; completing records a new one.
                Assert.Equal(resultsClosed, synced == job.Resolve<IRecentSyncTimesService>().GetLastLocalSyncTimeForType(SyncType.PaymentHistoriesUp));

                var web = job.Resolve<IPaymentsService>();
                var history = web.ListPayments(60).Item.Single();
                // The history carries the check's own number and amount, and Q-5 in its
                // remittance.
                Assert.Equal("6001", history.CheckNumber);
                Assert.Equal(80m, history.Amount);
                Assert.Equal("Q-5", web.GetPaymentRemittance(history.SettlementId).Item.Single().InvoiceNumber);

                // A second run must offer nothing again.
                job.Run(SyncType.PaymentHistoriesUp);
                Assert.Empty(job.Shown(selection).Items);
            }
        }

        [Fact]
        public void AWebRemittanceMayApplyUpToTheQuickBooksBillsOpenBalanceAndNoMore()
        {
            // Payment 7001 pays 60 on Q-7 and 7002 pays 120 on Q-8; both bills are 100.
            using (var job = Company("overapply", new JObject { ["payments"] = new JArray(Payment("7001", 60m, Line("Q-7", 100m, 60m, 0m)), Payment("7002", 120m, Line("Q-8", 100m, 120m, 0m))) }))
            {
                var vendor = AddVendor(job);
                var partlyPaid = AddBill(job, vendor, "Q-7", "100.00");
                AddBill(job, vendor, "Q-8", "100.00");
                // A QuickBooks check of 40 on Q-7 leaves 60 of its 100 open.
                AddBillPayment(job, vendor, AddAccount(job, "Operating Checking", AccountType.Bank), partlyPaid, "40.00", DateTime.Today.AddDays(-5), ItemChoiceType18.RefNumber, "6900");

                // The web vendor, keyed to the QuickBooks vendor; no bank accounts are passed.
                var vendors = new[] { new Vendor { Id = Guid.Parse(VendorId), ClientReferenceId = vendor.ListId } };
                // Keyed by check number; ToDictionary throws if two payments share one.
                var payments = new MelvivexPaymentProvider(job.Resolve<IPaymentsService>(), new LogManager()).GetSentPaymentsAfter(60, vendors, new BankAccount[0]).ToDictionary(p => p.CheckNumber);
                var bills = new QuickBooksBillsProvider(new BillRepository(job.Qb), new VendorCreditRepository(job.Qb), new LogManager());
                var accounts = new AccountRepository(job.Qb);
                var handler = new PaymentDownRemittanceHandler(new DefaultDiscountAccountProvider(accounts, new LogManager(), new DefaultDiscountAccountUpdater(accounts)));
                // Each remittance is given the QuickBooks bill of its invoice number.
                foreach (var remittance in payments.Values.SelectMany(p => p.Remittances))
                    remittance.Bill = bills.GetBill(vendor.ListId, remittance.InvoiceNumber);
                BillRet[] QuickBooksBill(string number) => new BillRepository(job.Qb).GetBills(vendor.ListId, new[] { number }).Values.ToArray();

                // 60 of Q-7's 100 are still open after QuickBooks' own payment of 40.
                Assert.Equal("60.00", handler.MapRemittanceToBills(payments["7001"], QuickBooksBill("Q-7")).Single().PaymentAmount);
                // 120 on Q-8, whose open balance is 100, must be refused.
                var refused = Assert.Throws<QuickBooksException>(() => handler.MapRemittanceToBills(payments["7002"], QuickBooksBill("Q-8")));
                Assert.Contains("Bills cannot be over-settled in QuickBooks.", refused.Message);
            }
        }

        /// <summary>
        /// A new company of the web service with the vendor Quarry Co and one bank account, both
        /// unlinked, and the data given, with its user signed in.
        /// </summary>
        private static Job Company(string name, JObject data)
        {
            // Interlocked keeps numbers distinct even if companies are created at once.
            var number = System.Threading.Interlocked.Increment(ref _companies);
            // Five digits fill the Guid's last group: number 3 gives 000000000003, twelve digits
            // in all.
            var companyId = $"c0a80103-0000-4000-8000-0000000{number:00000}";
            // One user per company name, so each test signs in on its own company.
            var user = $"payments-{name}@example.com";
            data["id"] = companyId;
            data["name"] = "Payments " + name;
            data["vendors"] = new JArray(new JObject { ["Id"] = VendorId, ["Name"] = "Quarry Co" });
            data["paymentAccounts"] = new JArray(new JObject
            {
                ["Id"] = AccountId, ["Name"] = "Operating", ["BankName"] = "First Bank", ["AccountSuffix"] = "4321", ["IsActive"] = true, ["IsVerified"] = true,
                ["IsDefaultForPayment"] = true, ["NumberRequiredSignatures"] = 0
            });
            // Seeds the user with password Secret1, the one Job signs in with, and the company.
            Start.Server.AddSeed(new JObject
            {
                ["users"] = new JArray(new JObject { ["userName"] = user, ["password"] = "Secret1", ["companies"] = new JArray(companyId) }),
                ["companies"] = new JArray(data)
            });
            // The Job picks this company if the user is offered a choice.
            return new Job(user, companyId);
        }

        /// <summary>
        /// A closed paper check of the vendor from the Operating account, paying the given
        /// remittance lines.
        /// </summary>
        private static JObject Payment(string checkNumber, decimal amount, params JObject[] remittance) => new JObject
        {
            ["Id"] = Guid.NewGuid(), ["SettlementId"] = Guid.NewGuid(), ["CheckNumber"] = checkNumber, ["PaymentMethod"] = "MelvivexPaperCheck",
            ["Status"] = "Closed", ["SubmitDate"] = DateTime.Today, ["SentDate"] = DateTime.Today, ["Vendor"] = "Quarry Co", ["VendorId"] = VendorId,
            ["Amount"] = amount, ["Account"] = "Operating", ["AccountId"] = AccountId, ["Remittance"] = new JArray(remittance),
            ["PayeeAddress"] = new JObject { ["Line1"] = "9 Stone Lane", ["City"] = "Springfield", ["State"] = "IL", ["PostalCode"] = "62704" }
        };

        /// <summary>
        /// AmountApplied is paid + discount: Line("Q-1", 100, 98, 2) applies 100, clearing the
        /// bill.
        /// </summary>
        private static JObject Line(string invoiceNumber, decimal invoiceAmount, decimal paid, decimal discount) => new JObject
        {
            ["Id"] = Guid.NewGuid(), ["InvoiceNumber"] = invoiceNumber, ["InvoiceAmount"] = invoiceAmount, ["InvoiceDate"] = DateTime.Today.AddDays(-20),
            ["AmountPaid"] = paid, ["Discount"] = discount, ["AmountApplied"] = paid + discount
        };

        private static AccountRet AddAccount(Job job, string name, AccountType type) => new AccountRepository(job.Qb).Add(new AccountAdd { Name = name, AccountType = type });

        /// <summary>
        /// Named as the web vendor, so Link finds it by name; its address is empty.
        /// </summary>
        private static VendorRet AddVendor(Job job) => new VendorRepository(job.Qb).Add(new VendorAdd { Name = "Quarry Co", VendorAddress = new Address() });

        /// <summary>The web's vendor and bank account linked to the QuickBooks vendor and a new checking account.</summary>
        private static AccountRet Linked(Job job, VendorRet vendor)
        {
            // The checking account the web bank account is linked to and the checks are drawn on.
            var checking = AddAccount(job, "Operating Checking", AccountType.Bank);
            var meta = new MetaService(job.Vp, new LogManager());
            meta.LinkVendor(new Guid(VendorId), vendor.ListId);
            meta.SetBankAccountLink(new BankAccountLinkPayload { MelvivexId = new Guid(AccountId), ClientReferenceId = checking.ListId });
            return checking;
        }

        private static BillRet AddBill(Job job, VendorRet vendor, string number, string amount)
        {
            // Reuses any accounts-payable account, otherwise adds one named Accounts Payable,
            // which AddBillPayment looks up by that name.
            var payables = new AccountRepository(job.Qb).Find(new AccountQueryCriteria()).FirstOrDefault(x => x.AccountType == AccountType.AccountsPayable)
                           ?? AddAccount(job, "Accounts Payable", AccountType.AccountsPayable);
            // One expense account per bill, named by the bill number so the names differ.
            var expense = AddAccount(job, "Supplies " + number, AccountType.Expense);
            // The bill comes back from the repository's Item.
            return new BillRepository(job.Qb).Add(new BillAdd
            {
                VendorRef = new VendorRef { ListId = vendor.ListId },
                APAccountRef = new APAccountRef { ListId = payables.ListId },
                TxnDate = DateTime.Today.AddDays(-20).ToString("yyyy-MM-dd"),
                RefNumber = number,
                ExpenseLineAdd = new[] { new ExpenseLineAdd { AccountRef = new AccountRef { ListId = expense.ListId }, Amount = amount } }
            }).Item;
        }

        /// <summary>
        /// printOrNumber chooses what value fills: IsToBePrinted with "true", or RefNumber with a
        /// check number.
        /// </summary>
        private static void AddBillPayment(Job job, VendorRet vendor, AccountRet bank, BillRet bill, string amount, DateTime date, ItemChoiceType18 printOrNumber, string value)
        {
            // Single: the Accounts Payable account AddBill created must exist, and only once.
            var payable = new AccountRepository(job.Qb).Find(new AccountQueryCriteria { AccountName = "Accounts Payable" }).Single();
            new BillPaymentCheckRepository(job.Qb).Add(new BillPaymentCheckAdd
            {
                PayeeEntityRef = new PayeeEntityRef { ListId = vendor.ListId },
                APAccountRef = new APAccountRef { ListId = payable.ListId },
                TxnDate = date.ToString("yyyy-MM-dd"),
                BankAccountRef = new BankAccountRef { ListId = bank.ListId },
                Item = value,
                ItemElementName = printOrNumber,
                AppliedToTxnAdd = new[] { new AppliedToTxnAdd { TxnID = new AppliedToTxnAddTxnID { Value = bill.TransactionId }, PaymentAmount = amount } }
            });
        }

        /// <summary>Links the web service's entity to the QuickBooks one of that name, as the user picks it.</summary>
        private static void Link<T>(Job job, LinkEntitiesViewModel<T, T> view, string name) where T : class, IUnlinkedEntity
        {
            // Single: the view must hold exactly one unlinked entity.
            var row = view.UnlinkedEntities.Single();
            // Rows with no entity are skipped before matching the display name.
            row.AssignedEntity = row.AvailableEntities.Single(x => x.Entity != null && x.Entity.DisplayName == name);
            Start.Ui.Invoke(() => view.CompleteCommand.Execute(null));
        }
    }
}
