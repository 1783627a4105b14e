/*
 * Builds one payment that the payment-down validator accepts, then breaks it one way at a time and
 * checks that the alert message names the broken rule. The local function Alert rebuilds the whole
 * payment on every call, so no change carries over into the next case.
 */
using System;
using System.Linq;
using Melvivex.Shadow.Domain.Sync;
using Xunit;

namespace Melvivex.Shadow.Qb.Tests.Jobs
{
    /// <summary>
    /// Rules the payment jobs rest on (the remittance over-application rule, which needs the program's
    /// container, is among the job tests in tests/ShadowQb.Tests).
    /// </summary>
    public class PaymentRulesTests
    {
        [Fact]
        public void A_payment_coming_down_is_held_back_with_the_message_of_each_rule_it_breaks()
        {
            // Both currency validators use the default messenger. This test reads only the alert
            // text, not anything sent through the messenger.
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
                            // The baseline is balanced: one remittance of 100 pays a bill of 100
                            // with 100 due, against a payment of 100.
                            InvoiceNumber = "Q-1", InvoiceAmount = 100m, AmountPaid = 100m, AppliedAmount = 100m,
                            Bill = new Bill { ClientReferenceId = "1A-1", InvoiceNumber = "Q-1", Vendor = vendor, TotalAmount = 100m, BalanceDue = 100m, DocumentDate = DateTime.Today }
                        }
                    }
                };
                change(payment);
                payment.ValidateEntityWithAlerts(validator);
                // Null means the payment passed. Otherwise Alert returns the text the validator
                // set.
                return payment.IsValid ? null : payment.AlertMessage;
            }

            Assert.Null(Alert(p => { }));
            Assert.Contains("Vendor is not linked.", Alert(p => p.Vendor.LinkStatus = LinkStatus.Unlinked));
            Assert.Contains("Check Number is required.", Alert(p => p.CheckNumber = null));
            // Lowering the amount to 90 leaves the 100 remittance over it by 10.
            Assert.Contains("The remittance total is more than the payment amount.", Alert(p => p.Amount = 90m));
            // With no remittances the payment must name an account instead, which the baseline
            // never sets.
            Assert.Contains("Please select an account.", Alert(p => p.Remittances = new Remittance[0]));
            Assert.Contains("Remittance is not valid.", Alert(p => p.Remittances.Single().Bill.IsPaid = true));
        }
    }
}
