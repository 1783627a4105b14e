/*
 * Requires an invoice line's quantity and unit price both to be strictly positive, so zero or
 * negative values fail.
 */
using FluentValidation;

namespace Melvivex.Shadow.Domain.Sync.Validators
{
    public class InvoiceLineItemValidator : AbstractValidator<InvoiceLineItem>
    {
        public InvoiceLineItemValidator()
        {
            RuleFor(i => i.Quantity).Must(q => q > 0.00m);
            RuleFor(i => i.UnitPrice).Must(p => p > 0.00m);
        }
    }
}
