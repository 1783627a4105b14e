/*
 * Adds to the shared invoice rules for upload selection by rejecting a customer that is excluded
 * from sync.
 */
using Melvivex.Shadow.Core.Extensions;
using FluentValidation;

namespace Melvivex.Shadow.Domain.Sync.Validators.Invoices
{
    public class SelectInvoiceUpValidator : InvoiceValidator
    {
        public SelectInvoiceUpValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            // A null customer skips this check and is caught by the base customer rule.
            When(i => i.Customer != null, () =>
            {
                RuleFor(i => i.Customer)
                    .Must(c => !c.IsSyncExcluded)
                    .WithMessage(string.Format(Properties.Resources.EntityExcludedMessage, "Customer"));
            });
        }
    }
}
