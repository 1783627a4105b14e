/*
 * Adds download checks to the inherited invoice rules. Line items must exist and all be valid, and
 * the invoice number has a length limit. Bill-to and ship-to addresses must be valid, tax rate
 * data must agree with the tax percentage, and the customer must be linked. Each check on a nested
 * object sits behind a When guard, so null parts skip the checks that would dereference them.
 */
using System.Linq;
using FluentValidation;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Domain.Sync.Validators.Invoices
{
    public class InvoiceDownValidator : InvoiceValidator
    {
        public InvoiceDownValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            // A null or empty line-item list fails here.
            RuleFor(i => i.LineItems)
                .NotNull()
                .NotEmpty()
                .WithMessage(string.Format(Properties.Resources.PluralPropertyAbsentMessage, "Line Items"));

            // Guards All from a null list; the list-presence failure is already reported by the
            // rule above.
            When(i => i.LineItems != null, () =>
            {
                RuleFor(r => r.LineItems)
                    .Must(r => r.All(i => i.IsValid))
                    .WithMessage(string.Format(Properties.Resources.PropertyInvalidMessage, "Line Items"));
            });

            // Allows at most 11 characters. For example, "INV-0000123" (11) passes and
            // "INV-00001234" (12) fails. A null number skips this rule and is caught by the base
            // rule.
            When(i => i.InvoiceNumber != null, () =>
            {
                RuleFor(i => i.InvoiceNumber)
                    .Must(n => n.Length <= 11)
                    .WithMessage(string.Format(Properties.Resources.PropertyExceedsLimitMessage, "Invoice Number", "QuickBooks"));
            });

            // The message is built from the invoice only when the rule fails, and it includes the
            // address's own alert text; the When guard ensures the address is not null at that
            // point.
            When(i => i.BillToAddress != null, () =>
            {
                RuleFor(i => i.BillToAddress)
                    .Must(b => b.IsValid)
                    .WithMessage(CreateBillToAddressErrorMessage);
            });

            When(i => i.ShipToAddress != null, () =>
            {
                RuleFor(i => i.ShipToAddress)
                    .Must(b => b.IsValid)
                    .WithMessage(CreateShipToAddressErrorMessage);
            });

            // Tax rules apply only to taxed invoices: a rate object is required, and its Rate must
            // equal TaxPercentage exactly. For example, 5 against 5 passes and 5 against 7 reports
            // a mismatch.
            When(i => i.HasTaxCharged, () =>
            {
                RuleFor(i => i.TaxRate)
                    .NotNull()
                    .WithMessage(string.Format(Properties.Resources.PropertyAbsentMessage, "Tax Rate"));

                // Nested guard so TaxRate.Rate is not read when the rate itself is missing.
                When(i => i.TaxRate != null, () =>
                {
                    RuleFor(i => i.TaxRate.Rate)
                        .Must((invoice, rate) => invoice.TaxPercentage == rate)
                        .WithMessage(Properties.Resources.TaxRateMisMatch);
                });
            });

            // Only an existing customer is checked for linkage; a missing customer is reported by
            // the base validator.
            When(i => i.Customer != null, () =>
            {
                RuleFor(i => i.Customer)
                    .Must(c => c.LinkStatus == LinkStatus.Linked)
                    .WithMessage(string.Format(Properties.Resources.PropertyUnlinkedMessage, "Customer"));
            });
        }

        /// <summary>
        /// Called only after the non-null guard, so BillToAddress can be dereferenced.
        /// </summary>
        private static string CreateBillToAddressErrorMessage(Invoice invoice)
        {
            return string.Format(Properties.Resources.AssociatedPropertyInvalidMessage, "Bill To Address", invoice.BillToAddress.AlertMessage);
        }

        private static string CreateShipToAddressErrorMessage(Invoice invoice)
        {
            return string.Format(Properties.Resources.AssociatedPropertyInvalidMessage, "Ship To Address", invoice.ShipToAddress.AlertMessage);
        }
    }
}
