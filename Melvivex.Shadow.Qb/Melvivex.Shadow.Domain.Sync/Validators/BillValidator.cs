/*
 * Holds the rules shared by the bill validators: a reference number, a vendor and a non-zero total
 * are required. The CurrencyValidator is passed through to AccountingDocumentValidator.
 */
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators
{
    public class BillValidator : AccountingDocumentValidator<Bill>
    {
        public BillValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            RuleFor(b => b.InvoiceNumber)
                .Must(i => !string.IsNullOrEmpty(i))
                .WithMessage(string.Format(Resources.PropertyAbsentMessage, "Reference Number"));

            RuleFor(b => b.Vendor)
                .Must(v => v != null)
                .WithMessage(string.Format(Resources.PropertyAbsentMessage, "Vendor"));

            // A voided bill may carry a zero total. Only bills that are not void must have a
            // non-zero total.
            When(b => !b.IsVoid, () =>
            {
                RuleFor(b => b.TotalAmount)
                    .Must(t => t != decimal.Zero)
                    .WithMessage(string.Format(Resources.PropertyMustNotBe,
                        "Total Amount",
                        "$0.00"));
            });
        }
    }
}
