/*
 * Checks the payment receipt validators on receipts built in memory: for receipts down, a line
 * applied twice to one invoice, an unlinked customer and invoices on different A/R accounts; for
 * receipts up, an invoice number that matches more than one web invoice. Receipt and Line build a
 * receipt whose lines all share one linked customer and a 25.00 invoice each. Validate runs the
 * line validator before the receipt validator, so the receipt's verdict can take its lines' alerts
 * into account. The up test first matches each line against a list of web invoices and only then
 * validates.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Payments;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Validators;
using Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts;
using Xunit;

namespace Melvivex.Shadow.Qb.Tests.Payments
{
    public class PaymentReceiptRuleTests
    {
        /// <summary>
        /// Shared by every test and by both the down and the up receipt validators; it is built on
        /// a new Messenger instance.
        /// </summary>
        private static readonly CurrencyValidator Currency = new CurrencyValidator(new Messenger());

        [Fact]
        public void A_receipt_applied_twice_to_one_invoice_is_invalid_but_an_invoice_and_a_credit_memo_may_share_a_number()
        {
            // Both lines have the same number and the same remittance type. The second receipt
            // differs only in the type of its second line, so the duplicate check has to compare
            // the number together with the type.
            var twice = Receipt(Line("INV-1", RemittanceType.Invoice), Line("INV-1", RemittanceType.Invoice));
            var invoiceAndCredit = Receipt(Line("INV-1", RemittanceType.Invoice), Line("INV-1", RemittanceType.CreditMemo));

            Validate(twice, invoiceAndCredit);

            Assert.False(twice.IsValid);
            Assert.Equal("The payment receipt applies to the same invoice more than once.", twice.AlertMessage);
            // Passing AlertMessage as the assert text shows the reason if the receipt is
            // unexpectedly invalid.
            Assert.True(invoiceAndCredit.IsValid, invoiceAndCredit.AlertMessage);
        }

        [Fact]
        public void A_receipt_down_is_held_back_for_an_unlinked_customer_or_invoices_on_two_AR_accounts()
        {
            var unlinked = Receipt(Line("INV-1", RemittanceType.Invoice));
            // Receipt creates every customer as linked, so this is the only receipt with an
            // unlinked customer.
            unlinked.Customer.LinkStatus = LinkStatus.NotLinked;
            // Line sets each invoice's ARAccount from the ListId it is given. Two different
            // ListIds trigger the check; two equal ones, as in oneAccount, do not.
            var twoAccounts = Receipt(Line("INV-1", RemittanceType.Invoice, "AR-1"), Line("INV-2", RemittanceType.Invoice, "AR-2"));
            var oneAccount = Receipt(Line("INV-1", RemittanceType.Invoice, "AR-1"), Line("INV-2", RemittanceType.Invoice, "AR-1"));

            Validate(unlinked, twoAccounts, oneAccount);

            Assert.Equal("Customer is not linked.", unlinked.AlertMessage);
            Assert.Equal("The invoices of this receipt use more than one A/R account in QuickBooks.", twoAccounts.AlertMessage);
            Assert.True(oneAccount.IsValid, oneAccount.AlertMessage);
        }

        [Fact]
        public void A_receipt_up_whose_invoice_matches_two_web_invoices_is_held_back_unapplied()
        {
            var receipt = Receipt(Line("INV-1", RemittanceType.Invoice));
            var single = Receipt(Line("INV-2", RemittanceType.Invoice));
            // Two web invoices carry INV-1 for the first receipt's customer and one carries INV-2,
            // so only the second receipt's line has a single candidate.
            var web = new[] { WebInvoice(receipt, "INV-1"), WebInvoice(receipt, "INV-1"), WebInvoice(single, "INV-2") };

            // Matching has to happen before validation. With two candidates the line's invoice
            // keeps an empty Id; with one candidate it takes that invoice's Id, as asserted below.
            receipt.Remittance[0].MatchRemittanceInvoiceToSingleExistingInvoice(web);
            single.Remittance[0].MatchRemittanceInvoiceToSingleExistingInvoice(web);
            var push = new PaymentReceiptUpPushValidator(new PaymentReceiptUpPushRemittanceValidator(), Currency);
            receipt.ValidateEntityWithAlerts(push);
            single.ValidateEntityWithAlerts(push);

            Assert.Equal(Guid.Empty, receipt.Remittance[0].Invoice.Id);
            // The line's own alert makes the receipt fall back to the generic remittance message.
            Assert.Equal("Could not identify Melvivex invoice to apply", receipt.Remittance[0].AlertMessage);
            Assert.Equal("Remittance is not valid.", receipt.AlertMessage);
            Assert.Equal(web[2].Id, single.Remittance[0].Invoice.Id);
            Assert.True(single.IsValid, single.AlertMessage);
        }

        /// <summary>
        /// As the receipts down are checked: their lines first (ReceiptDocumentProvider), then the receipt.
        /// </summary>
        private static void Validate(params PaymentReceipt[] receipts)
        {
            foreach (var receipt in receipts)
            {
                // Each receipt gets fresh validator instances, and the down validator is given the
                // shared CurrencyValidator.
                receipt.Remittance.ValidateEntityWithAlerts(new PaymentReceiptRemittanceValidator());
                receipt.ValidateEntityWithAlerts(new PaymentReceiptDownValidator(Currency));
            }
        }

        private static PaymentReceipt Receipt(params PaymentReceiptRemittance[] lines)
        {
            // Each receipt gets a new customer with a new Id, and every line's invoice points to
            // it, so the invoice and the receipt always share a customer.
            var customer = new Customer { Id = Guid.NewGuid(), Name = "Harbour Cafe", ClientReferenceId = "80000001-1", LinkStatus = LinkStatus.Linked };
            foreach (var line in lines)
                line.Invoice.Customer = customer;
            // With two lines the applied amounts add up to the 50.00 receipt amount (25 + 25). A
            // one-line receipt applies only 25.00 of it.
            return new PaymentReceipt { Customer = customer, ReferenceNumber = "1001", Amount = 50m, Remittance = lines };
        }

        private static PaymentReceiptRemittance Line(string number, RemittanceType type, string arAccount = null)
        {
            return new PaymentReceiptRemittance
            {
                InvoiceNumber = number,
                RemittanceType = type,
                AppliedAmount = 25m,
                Invoice = new Invoice { InvoiceNumber = number, IsValid = true, TotalAmount = 25m, BalanceRemaining = 25m, ARAccount = arAccount == null ? null : new ARAccount { ListId = arAccount } }
            };
        }

        private static Invoice WebInvoice(PaymentReceipt receipt, string number)
        {
            // Web invoices have an Id, which the invoices built by Line lack, and they carry the
            // receipt's customer and the given number.
            return new Invoice { Id = Guid.NewGuid(), InvoiceNumber = number, Customer = receipt.Customer, BalanceRemaining = 25m };
        }
    }
}
