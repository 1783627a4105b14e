using System;
using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.DataAccess.Qb.Services.PaymentsIntoQuickBooks;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Newtonsoft.Json.Linq;
using Xunit;
using static Melvivex.Shadow.Qb.Tests.Jobs.PaymentJobsTests;

namespace Melvivex.Shadow.Qb.Tests.Jobs
{
    /// <summary>
    /// Rules the payment jobs rest on, with the web's payments as the web service stand-in gives them and the
    /// bills as QuickBooks holds them.
    /// </summary>
    public class PaymentRulesTests
    {
        [Fact]
        public void A_payment_coming_down_is_held_back_with_the_message_of_each_rule_it_breaks()
        {
            var validator = new Domain.Sync.Validators.Payments.PaymentDownValidator(new Domain.Sync.Validators.CurrencyValidator(GalaSoft.MvvmLight.Messaging.Messenger.Default),
                new Domain.Sync.Validators.PaymentDownBillValidator(new Domain.Sync.Validators.CurrencyValidator(GalaSoft.MvvmLight.Messaging.Messenger.Default)));
            string Alert(Action<Payment> change)
            {
                var vendor = new Vendor { Id = Guid.NewGuid(), Name = "Quarry Co", ClientReferenceId = "80000001-1", LinkStatus = LinkStatus.Linked };
                var payment = new Payment
                {
                    Vendor = vendor,
                    BankAccount = new BankAccount { Id = Guid.NewGuid(), ClientReferenceId = "80000002-1", IsActive = true, LinkStatus = LinkStatus.Linked },
                    PayeeAddress = new Domain.Sync.Address { Line1 = "9 Stone Lane", City = "Springfield", StateProvince = "IL", PostalCode = "62704" },
                    PaymentMethod = "MelvivexPaperCheck",
                    CheckNumber = "5001",
                    Amount = 100m,
                    DocumentDate = DateTime.Today,
                    Remittances = new[]
                    {
                        new Remittance
                        {
                            InvoiceNumber = "Q-1", InvoiceAmount = 100m, AmountPaid = 100m, AppliedAmount = 100m,
                            Bill = new Bill { ClientReferenceId = "1A-1", InvoiceNumber = "Q-1", Vendor = vendor, TotalAmount = 100m, BalanceDue = 100m, DocumentDate = DateTime.Today }
                        }
                    }
                };
                change(payment);
                payment.ValidateEntityWithAlerts(validator);
                return payment.IsValid ? null : payment.AlertMessage;
            }

            Assert.Null(Alert(p => { }));
            Assert.Contains("Vendor is not linked.", Alert(p => p.Vendor.LinkStatus = LinkStatus.Unlinked));
            Assert.Contains("Check Number is required.", Alert(p => p.CheckNumber = null));
            Assert.Contains("The remittance total is more than the payment amount.", Alert(p => p.Amount = 90m));
            Assert.Contains("Please select an account.", Alert(p => p.Remittances = new Remittance[0]));
            Assert.Contains("Remittance is not valid.", Alert(p => p.Remittances.Single().Bill.IsPaid = true));
        }


        [Fact]
        public void A_web_remittance_may_apply_up_to_the_QuickBooks_bill_balance_and_no_more()
        {
            VendorRet vendor = null;
            using (var workflow = new Workflow(qb =>
            {
                vendor = qb.AddVendor("Quarry Co");
                return SignInToNewCompany("overapply", new JObject
                {
                    ["payments"] = new JArray(Payment("7001", 60m, Line("Q-7", 100m, 60m, 0m)), Payment("7002", 120m, Line("Q-8", 100m, 120m, 0m)))
                }, vendor.ListId);
            }))
            {
                var qb = workflow.Company;
                var partlyPaid = AddBill(qb, vendor, "Q-7", "100.00");
                AddBill(qb, vendor, "Q-8", "100.00");
                var payable = new AccountRepository(qb.Session).Find(new AccountQueryCriteria { AccountName = "Accounts Payable" }).Single();
                var checking = qb.AddAccount("Operating Checking", AccountType.Bank);
                new BillPaymentCheckRepository(qb.Session).Add(new BillPaymentCheckAdd
                {
                    PayeeEntityRef = new PayeeEntityRef { ListId = vendor.ListId },
                    APAccountRef = new APAccountRef { ListId = payable.ListId },
                    TxnDate = DateTime.Today.AddDays(-5).ToString("yyyy-MM-dd"),
                    BankAccountRef = new BankAccountRef { ListId = checking.ListId },
                    Item = "6900",
                    ItemElementName = ItemChoiceType18.RefNumber,
                    AppliedToTxnAdd = new[] { new AppliedToTxnAdd { TxnID = new AppliedToTxnAddTxnID { Value = partlyPaid.TransactionId }, PaymentAmount = "40.00" } }
                });

                var vendors = new[] { new Vendor { Id = Guid.Parse(VendorId), ClientReferenceId = vendor.ListId } };
                var payments = workflow.Resolve<IMelvivexPaymentProvider>().GetSentPaymentsAfter(60, vendors, new BankAccount[0]).ToDictionary(p => p.CheckNumber);
                var bills = workflow.Resolve<IAccountingPackageBillsProvider>();
                var handler = workflow.Resolve<IPaymentDownRemittanceHandler>();
                foreach (var remittance in payments.Values.SelectMany(p => p.Remittances))
                    remittance.Bill = bills.GetBill(vendor.ListId, remittance.InvoiceNumber);
                BillRet[] QuickBooksBill(string number) => new BillRepository(qb.Session).GetBills(vendor.ListId, new[] { number }).Values.ToArray();

                // 60 of Q-7's 100 are still open after QuickBooks' own payment of 40.
                Assert.Equal("60.00", handler.MapRemittanceToBills(payments["7001"], QuickBooksBill("Q-7")).Single().PaymentAmount);
                var refused = Assert.Throws<QuickBooksException>(() => handler.MapRemittanceToBills(payments["7002"], QuickBooksBill("Q-8")));
                Assert.Contains("Bills cannot be over-settled in QuickBooks.", refused.Message);
            }
        }
    }
}
