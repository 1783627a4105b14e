using System;
using System.Linq;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.Payments.Controllers;
using Melvivex.Shadow.Client.Payments.Controllers.PaymentHistoryUp;
using Melvivex.Shadow.Client.Payments.ViewModels.PaymentHistory;
using Melvivex.Shadow.Client.Payments.ViewModels;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Qb.Tests.DataAccess.Vp;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Melvivex.Shadow.Qb.Tests.Jobs
{
    /// <summary>
    /// The payment jobs of 016 run as the user runs them, each on its own company of the web service stand-in and a
    /// fresh QuickBooks company file.
    /// </summary>
    public class PaymentJobsTests
    {
        [Fact]
        public void Payments_down_writes_a_settled_payment_of_two_bills_as_one_bill_payment_with_the_discount_on_the_discount_account()
        {
            var session = SignInToNewCompany("down", new JObject
            {
                ["payments"] = new JArray(Payment("5001", 148m, Line("Q-1", 100m, 98m, 2m), Line("Q-2", 50m, 50m, 0m)))
            });
            using (var workflow = new Workflow(session))
            {
                var qb = workflow.Company;
                var vendor = qb.AddVendor("Quarry Co");
                var checking = qb.AddAccount("Operating Checking", AccountType.Bank);
                var bill1 = AddBill(qb, vendor, "Q-1", "100.00");
                var bill2 = AddBill(qb, vendor, "Q-2", "50.00");

                var run = workflow.Resolve<PaymentsDownController>().RunAsync();
                Link(workflow.Next<LinkEntitiesViewModel<Vendor, Vendor>>(run), "Quarry Co");
                Link(workflow.Next<LinkEntitiesViewModel<BankAccount, BankAccount>>(run), "Operating Checking");
                var selection = workflow.Next<SelectPaymentsDownViewModel>(run);
                var offered = selection.Items.Single();
                Assert.True(offered.IsValid, offered.Item.AlertMessage);
                offered.Selected = true;
                selection.CompleteCommand.Execute(null);
                var results = workflow.Next<PaymentsDownResultsViewModel>(run);
                results.CompleteCommand.Execute(null);
                Assert.Equal(WorkflowStatus.Success, run.Result);

                var payment = new BillPaymentCheckRepository(qb.Session).Select(new BillPaymentCheckQueryCriteria { VendorIds = new[] { vendor.ListId } }).Single();
                Assert.Equal("5001", payment.RefNumber);
                Assert.Equal(checking.ListId, payment.BankAccountRef.ListId);
                var applied = payment.AppliedToTxnRet.OrderBy(x => x.RefNumber).ToArray();
                Assert.Equal(new[] { bill1.TransactionId, bill2.TransactionId }, applied.Select(x => x.TxnID));
                Assert.Equal(new[] { 98m, 50m }, applied.Select(x => x.Amount));
                Assert.Equal(2m, applied[0].DiscountAmount);
                Assert.Single(new AccountRepository(qb.Session).Find(new AccountQueryCriteria { AccountName = "VP Early Pay Discount Income" }));
            }
        }

        [Fact]
        public void Payments_down_holds_back_a_payment_whose_bank_account_is_not_linked()
        {
            var session = SignInToNewCompany("unlinked", new JObject
            {
                ["payments"] = new JArray(Payment("5002", 50m, Line("Q-3", 50m, 50m, 0m)))
            });
            using (var workflow = new Workflow(session))
            {
                var qb = workflow.Company;
                var vendor = qb.AddVendor("Quarry Co");
                AddBill(qb, vendor, "Q-3", "50.00");

                // QuickBooks has no bank account to link the web's account to.
                var run = workflow.Resolve<PaymentsDownController>().RunAsync();
                Link(workflow.Next<LinkEntitiesViewModel<Vendor, Vendor>>(run), "Quarry Co");
                var selection = workflow.Next<SelectPaymentsDownViewModel>(run);
                var offered = selection.Items.Single();
                Assert.False(offered.IsValid);
                Assert.Contains("Bank Account is not linked to a Melvivex bank account.", offered.Item.AlertMessage);
                selection.AllItemsSelected = true;
                selection.CompleteCommand.Execute(null);
                Assert.Equal(WorkflowStatus.Success, run.Result);

                Assert.Empty(new BillPaymentCheckRepository(qb.Session).Select(new BillPaymentCheckQueryCriteria { VendorIds = new[] { vendor.ListId } }));
            }
        }

        [Fact]
        public void Send_payments_sends_a_bill_payment_check_of_a_linked_vendor_once_and_marks_it_sent()
        {
            VendorRet vendor = null;
            AccountRet checking = null;
            using (var workflow = new Workflow(qb =>
            {
                vendor = new VendorRepository(qb.Session).Add(new VendorAdd
                {
                    Name = "Quarry Co",
                    VendorAddress = new Domain.Qb.XmlSchema.Address { Address1 = "9 Stone Lane", City = "Springfield", StateOrProvince = "IL", PostalCode = "62704" }
                });
                checking = qb.AddAccount("Operating Checking", AccountType.Bank);
                return SignInToNewCompany("send", new JObject(), vendor.ListId, checking.ListId);
            }))
            {
                var qb = workflow.Company;
                var bill = AddBill(qb, vendor, "Q-4", "120.00");
                var payable = new AccountRepository(qb.Session).Find(new AccountQueryCriteria { AccountName = "Accounts Payable" }).Single();
                new BillPaymentCheckRepository(qb.Session).Add(new BillPaymentCheckAdd
                {
                    PayeeEntityRef = new PayeeEntityRef { ListId = vendor.ListId },
                    APAccountRef = new APAccountRef { ListId = payable.ListId },
                    TxnDate = DateTime.Today.ToString("yyyy-MM-dd"),
                    BankAccountRef = new BankAccountRef { ListId = checking.ListId },
                    Item = "true",
                    ItemElementName = ItemChoiceType18.IsToBePrinted,
                    AppliedToTxnAdd = new[] { new AppliedToTxnAdd { TxnID = new AppliedToTxnAddTxnID { Value = bill.TransactionId }, PaymentAmount = "120.00" } }
                });

                var run = workflow.Resolve<PaymentCommandsController>().RunAsync();
                var selection = workflow.Next<PaymentSelectionViewModel>(run);
                var offered = selection.Items.Single();
                Assert.True(offered.IsValid, offered.Item.Payment.AlertMessage);
                offered.Selected = true;
                selection.SendPaymentCommand.Execute(null);
                try
                {
                    workflow.Next<ResultsViewModel>(run).CompleteCommand.Execute(null);
                    Assert.Equal(WorkflowStatus.Success, run.Result);
                }
                catch (InvalidOperationException e) when (e.InnerException?.InnerException is TypeLoadException)
                {
                    // The results' CSV rows take their text from a WPF value converter, which does not load under Mono.
                }

                var web = workflow.Resolve<Melvivex.Shadow.Domain.Vp.Services.IPaymentsService>();
                var sent = web.ListPayments(60).Item.Single();
                Assert.Equal(120m, sent.Amount);
                Assert.Equal(VendorId, sent.VendorId.ToString());
                var remittance = web.GetPaymentRemittance(sent.SettlementId).Item.Single();
                Assert.Equal("Q-4", remittance.InvoiceNumber);
                Assert.Equal(120m, remittance.AmountPaid);
                var marked = new BillPaymentCheckRepository(qb.Session).Select(new BillPaymentCheckQueryCriteria { VendorIds = new[] { vendor.ListId } }).Single();
                Assert.False(marked.IsToBePrinted);
                Assert.Equal(sent.CheckNumber, marked.RefNumber);

                var again = workflow.Resolve<PaymentCommandsController>().RunAsync();
                Assert.Empty(workflow.Next<PaymentSelectionViewModel>(again).Items);
            }
        }

        [Fact]
        public void Payment_histories_up_sends_an_already_printed_check_that_the_web_lacks_once()
        {
            VendorRet vendor = null;
            AccountRet checking = null;
            using (var workflow = new Workflow(qb =>
            {
                vendor = qb.AddVendor("Quarry Co");
                checking = qb.AddAccount("Operating Checking", AccountType.Bank);
                return SignInToNewCompany("history", new JObject
                {
                    ["payables"] = new JArray(new JObject
                    {
                        ["Id"] = Guid.NewGuid(), ["AddressBookId"] = VendorId, ["InvoiceNumber"] = "Q-5", ["InvoiceDate"] = DateTime.Today.AddDays(-20),
                        ["DueDate"] = DateTime.Today.AddDays(10), ["TotalAmount"] = 80m, ["Balance"] = 80m, ["Status"] = "New"
                    })
                }, vendor.ListId, checking.ListId);
            }))
            {
                var qb = workflow.Company;
                var bill = AddBill(qb, vendor, "Q-5", "80.00");
                var payable = new AccountRepository(qb.Session).Find(new AccountQueryCriteria { AccountName = "Accounts Payable" }).Single();
                new BillPaymentCheckRepository(qb.Session).Add(new BillPaymentCheckAdd
                {
                    PayeeEntityRef = new PayeeEntityRef { ListId = vendor.ListId },
                    APAccountRef = new APAccountRef { ListId = payable.ListId },
                    TxnDate = DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd"),
                    BankAccountRef = new BankAccountRef { ListId = checking.ListId },
                    Item = "6001",
                    ItemElementName = ItemChoiceType18.RefNumber,
                    AppliedToTxnAdd = new[] { new AppliedToTxnAdd { TxnID = new AppliedToTxnAddTxnID { Value = bill.TransactionId }, PaymentAmount = "80.00" } }
                });

                var run = workflow.Resolve<SendPaymentHistoryUpController>().RunAsync();
                var selection = workflow.Next<SelectPaymentHistoriesUpViewModel>(run);
                var offered = selection.Items.Single();
                Assert.True(offered.IsValid, offered.Item.AlertMessage);
                offered.Selected = true;
                selection.CompleteCommand.Execute(null);
                workflow.Next<PaymentHistoriesUpResultsViewModel>(run).CompleteCommand.Execute(null);
                Assert.Equal(WorkflowStatus.Success, run.Result);

                var web = workflow.Resolve<Melvivex.Shadow.Domain.Vp.Services.IPaymentsService>();
                var history = web.ListPayments(60).Item.Single();
                Assert.Equal("6001", history.CheckNumber);
                Assert.Equal(80m, history.Amount);
                Assert.Equal("Q-5", web.GetPaymentRemittance(history.SettlementId).Item.Single().InvoiceNumber);

                var again = workflow.Resolve<SendPaymentHistoryUpController>().RunAsync();
                Assert.Empty(workflow.Next<SelectPaymentHistoriesUpViewModel>(again).Items);
            }
        }

        private static int _companies;

        /// <summary>
        /// A new company of the web service with one vendor and one bank account, both unlinked, and a user who
        /// signs in to it.
        /// </summary>
        internal static RalveVio.Core.VpAuth.IVpSession SignInToNewCompany(string name, JObject data, string vendorListId = null, string bankAccountListId = null)
        {
            var number = System.Threading.Interlocked.Increment(ref _companies);
            var companyId = $"c0a80102-0000-4000-8000-0000000{number:00000}";
            var user = $"payments-{name}@example.com";
            data["id"] = companyId;
            data["name"] = "Payments " + name;
            data["vendors"] = new JArray(new JObject { ["Id"] = VendorId, ["Name"] = "Quarry Co", ["ClientReferenceId"] = vendorListId });
            data["paymentAccounts"] = new JArray(new JObject
            {
                ["Id"] = AccountId, ["Name"] = "Operating", ["BankName"] = "First Bank", ["AccountSuffix"] = "4321", ["IsActive"] = true, ["IsVerified"] = true,
                ["ClientReferenceId"] = bankAccountListId, ["IsDefaultForPayment"] = true, ["NumberRequiredSignatures"] = 0
            });
            WebService.Server.AddSeed(new JObject
            {
                ["users"] = new JArray(new JObject { ["userName"] = user, ["password"] = "Secret1", ["companies"] = new JArray(companyId) }),
                ["companies"] = new JArray(data)
            });
            return WebService.SignIn(user);
        }

        internal static readonly string VendorId = Guid.NewGuid().ToString();
        private static readonly string AccountId = Guid.NewGuid().ToString();

        internal static JObject Payment(string checkNumber, decimal amount, params JObject[] remittance) => new JObject
        {
            ["Id"] = Guid.NewGuid(), ["SettlementId"] = Guid.NewGuid(), ["CheckNumber"] = checkNumber, ["PaymentMethod"] = "MelvivexPaperCheck",
            ["Status"] = "Closed", ["SubmitDate"] = DateTime.Today, ["SentDate"] = DateTime.Today, ["Vendor"] = "Quarry Co", ["VendorId"] = VendorId,
            ["Amount"] = amount, ["Account"] = "Operating", ["AccountId"] = AccountId, ["Remittance"] = new JArray(remittance),
            ["PayeeAddress"] = new JObject { ["Line1"] = "9 Stone Lane", ["City"] = "Springfield", ["State"] = "IL", ["PostalCode"] = "62704" }
        };

        internal static JObject Line(string invoiceNumber, decimal invoiceAmount, decimal paid, decimal discount) => new JObject
        {
            ["Id"] = Guid.NewGuid(), ["InvoiceNumber"] = invoiceNumber, ["InvoiceAmount"] = invoiceAmount, ["InvoiceDate"] = DateTime.Today.AddDays(-20),
            ["AmountPaid"] = paid, ["Discount"] = discount, ["AmountApplied"] = paid + discount
        };

        internal static BillRet AddBill(DataAccess.Qb.QuickBooksCompany qb, VendorRet vendor, string number, string amount)
        {
            var payables = new AccountRepository(qb.Session).Find(new AccountQueryCriteria()).FirstOrDefault(x => x.AccountType == AccountType.AccountsPayable)
                           ?? qb.AddAccount("Accounts Payable", AccountType.AccountsPayable);
            var expense = qb.AddAccount("Supplies " + number, AccountType.Expense);
            return new BillRepository(qb.Session).Add(new BillAdd
            {
                VendorRef = new VendorRef { ListId = vendor.ListId },
                APAccountRef = new APAccountRef { ListId = payables.ListId },
                TxnDate = DateTime.Today.AddDays(-20).ToString("yyyy-MM-dd"),
                RefNumber = number,
                ExpenseLineAdd = new[] { new ExpenseLineAdd { AccountRef = new AccountRef { ListId = expense.ListId }, Amount = amount } }
            }).Item;
        }

        /// <summary>
        /// Links the web service's entity to the QuickBooks one of that name, as the user picks it.
        /// </summary>
        private static void Link<T>(LinkEntitiesViewModel<T, T> view, string name) where T : class, IUnlinkedEntity
        {
            var row = view.UnlinkedEntities.Single();
            row.AssignedEntity = row.AvailableEntities.Single(x => x.Entity != null && x.Entity.DisplayName == name);
            view.CompleteCommand.Execute(null);
        }
    }
}
