/*
 * Checks an invoice with FluentValidation, rejecting missing or invalid line items, a missing or
 * malformed customer, and an empty invoice number.
 */
using System.Linq;
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators
{
    public class MelvivexInvoiceValidator : AbstractValidator<Invoice>
    {
        public MelvivexInvoiceValidator()
        {
            // A null list fails rather than throwing, while an empty list passes because All is
            // true when there are no items.
            RuleFor(i => i.LineItems)
                .Must(items => items != null && items.All(i => i.IsValid)).WithMessage(Resources.LineItemsAlertMessage);

            // No message is set, so the library's default text is reported.
            RuleFor(i => i.Customer)
                .Must(c => c != null && !c.Malformed);

            RuleFor(i => i.InvoiceNumber)
                .NotEmpty()
                .WithName("Invoice Number");
        }
    }
}
