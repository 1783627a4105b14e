/*
 * Checks one invoice line coming down: a taxed line needs a tax code, and every line must map to a
 * package item.
 */
using FluentValidation;

namespace Melvivex.Shadow.Domain.Sync.Validators.Invoices
{
    public class InvoiceDownLineItemValidator : AbstractValidator<InvoiceLineItem>
    {
        public InvoiceDownLineItemValidator()
        {
            // The tax-code rule applies only when HasTaxCharged is true; untaxed lines may have a
            // null code.
            When(i => i.HasTaxCharged, () =>
            {
                RuleFor(i => i.TaxCode)
                    .NotNull()
                    .WithMessage(string.Format(Properties.Resources.PropertyAbsentMessage, "Tax Code"));
            });

            RuleFor(i => i.ItemIsMappedToPackageItem)
                .Must(x => x)
                .WithMessage(Properties.Resources.LIteItemNotMapped);
        }
    }
}
