/*
 * Adds to BillValidator's rules a reference-number limit of under 21 characters and requires any
 * vendor to be exactly Linked.
 */
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators
{
    public class PaymentDownBillValidator : BillValidator
    {
        public PaymentDownBillValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            When(b => b.InvoiceNumber != null, () => RuleFor(b => b.InvoiceNumber).Must(i => i.Length < 21)
                .WithMessage(
                    string.Format(Resources.PropertyExceedsLimitMessage, "Reference Number", "QuickBooks")));

            // A vendor flagged as a QuickBooks duplicate fails here with the unlinked message. No
            // separate duplicate message is produced.
            When(b => b.Vendor != null, () =>
            RuleFor(b => b.Vendor)
            .Must(v => v.LinkStatus == LinkStatus.Linked)
            .WithMessage(
                string.Format(Resources.PropertyUnlinkedMessage, "Vendor")));
        }
    }
}
