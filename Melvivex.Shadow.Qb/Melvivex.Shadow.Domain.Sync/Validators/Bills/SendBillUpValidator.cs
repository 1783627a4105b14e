/*
 * Extends the select-upload rules for bills and also requires any vendor that is present to be
 * linked.
 */
using FluentValidation;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Client.StringResources.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators.Bills
{
    public class SendBillUpValidator : SelectBillUpValidator
    {
        public SendBillUpValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            // A null vendor skips this rule, so only an existing but unlinked vendor fails.
            When(b => b.Vendor != null, () =>
            {
                RuleFor(b => b.Vendor)
                    .Must(v => v.LinkStatus == LinkStatus.Linked)
                    .WithMessage(string.Format(Properties.Resources.PropertyUnlinkedMessage, "Vendor"));
            });
        }
    }
}
