/*
 * Checks the validators that decide whether an invoice may come down to QuickBooks or go up to the
 * web. Each case runs through ValidateEntityWithAlerts and is judged by IsValid. Cases build a
 * minimal invoice around a customer and change one input at a time, so the expected result points
 * at the rule being tried.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Validators;
using Melvivex.Shadow.Domain.Sync.Validators.Invoices;
using Xunit;

namespace Melvivex.Shadow.Qb.Tests.Invoices
{
    public class InvoiceRuleTests
    {
        /// <summary>
        /// Traced cases: 8.25 against a rate of 8.25 passes, while against 8.3 it fails. 0 with no
        /// tax rate passes, but that same case fails when the 7-character INV-100 becomes the
        /// 14-character INV-1000000000.
        /// </summary>
        [Theory]
        [InlineData(8.25, 8.25, "INV-100", true)]
        [InlineData(8.25, 8.3, "INV-100", false)]
        [InlineData(0, null, "INV-100", true)]
        [InlineData(0, null, "INV-1000000000", false)]
        public void An_invoice_comes_down_only_with_a_tax_rate_equal_to_its_own_and_a_number_QuickBooks_holds(double percentage, double? rate, string number, bool valid)
        {
            // InlineData supplies doubles because decimal can't be an attribute argument, so they
            // are cast here. A null rate leaves TaxRate unset.
            var invoice = new Invoice
            {
                InvoiceNumber = number,
                TaxPercentage = (decimal)percentage,
                TaxRate = rate == null ? null : new TaxRate { Rate = (decimal)rate },
                Customer = new Customer { LinkStatus = LinkStatus.Linked },
                LineItems = new[] { new InvoiceLineItem { ItemIsMappedToPackageItem = true, TaxCode = new TaxCode() } }
            };

            invoice.ValidateEntityWithAlerts(new SelectInvoicesDownValidator(new CurrencyValidator(new Messenger())));

            Assert.Equal(valid, invoice.IsValid);
        }

        [Fact]
        public void A_line_not_mapped_to_a_QuickBooks_item_keeps_its_invoice_from_coming_down()
        {
            // Everything else is left at its default, and the single unmapped line is enough to
            // fail the invoice.
            var invoice = new Invoice
            {
                InvoiceNumber = "INV-100",
                Customer = new Customer { LinkStatus = LinkStatus.Linked },
                LineItems = new[] { new InvoiceLineItem { ItemIsMappedToPackageItem = false } }
            };

            invoice.ValidateEntityWithAlerts(new SelectInvoicesDownValidator(new CurrencyValidator(new Messenger())));

            Assert.False(invoice.IsValid);
        }

        [Theory]
        [InlineData(LinkStatus.Linked, "cy@corner.example", true)]
        [InlineData(LinkStatus.Linked, "cy@corner", false)]
        [InlineData(LinkStatus.Linked, null, false)]
        [InlineData(LinkStatus.Unlinked, "cy@corner.example", false)]
        public void An_invoice_goes_up_only_for_a_linked_customer_with_a_valid_email(LinkStatus linkStatus, string email, bool valid)
        {
            var customer = new Customer { LinkStatus = linkStatus };
            customer.Contact.Email = email;
            var invoice = new Invoice { InvoiceNumber = "INV-100", Customer = customer };

            invoice.ValidateEntityWithAlerts(new SendInvoiceUpValidator(new CurrencyValidator(new Messenger())));

            Assert.Equal(valid, invoice.IsValid);
        }

        /// <summary>
        /// A USD code passes whatever the name, and a code of another currency fails even with a US
        /// name. With no code, the name decides. Both are compared without regard to case, as usd
        /// and us dollar show.
        /// </summary>
        [Theory]
        [InlineData("USD", null, true)]
        [InlineData("usd", "Dollar canadien", true)]
        [InlineData("CAD", "US Dollar", false)]
        [InlineData(null, "us dollar", true)]
        [InlineData(null, "Euro", false)]
        public void Only_US_dollars_are_taken_by_code_or_else_by_name_and_an_invoice_in_another_currency_is_held_back(string code, string name, bool valid)
        {
            var messenger = new Messenger();
            var failures = new List<ValidationFailureMessage>();
            // failures collects each ValidationFailureMessage that the currency validator sends
            // through this messenger.
            messenger.Register<ValidationFailureMessage>(this, failures.Add);
            var invoice = new Invoice { InvoiceNumber = "INV-100", Customer = new Customer(), Currency = new Currency { Code = code, Name = name } };

            invoice.ValidateEntityWithAlerts(new SelectInvoiceUpValidator(new CurrencyValidator(messenger)));

            Assert.Equal(valid, invoice.Currency.IsValid);
            Assert.Equal(valid, invoice.IsValid);
            // Only a rejection decided by the name, when the code is null, sends a message. The
            // Euro case gets one, while the CAD rejection and every pass get none.
            Assert.Equal(!valid && code == null ? 1 : 0, failures.Count);
        }
    }
}
