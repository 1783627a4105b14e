/*
 * Holds a single rule for receipts going up: a receipt that has a customer fails unless that
 * customer is linked. A missing customer raises nothing here, since the When guard skips the rule.
 */
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts
{
    public class PaymentReceiptUpCustomerLinkValidator : AbstractValidator<PaymentReceipt>
    {
        public PaymentReceiptUpCustomerLinkValidator()
        {
            AddRules();
        }

        private void AddRules()
        {
            When(r => r.Customer != null, () =>
                RuleFor(r => r.Customer)
                    .Must(c => c.LinkStatus == LinkStatus.Linked)
                    .WithMessage(string.Format(Resources.PropertyUnlinkedMessage, "Customer")));
        }
    }
}
