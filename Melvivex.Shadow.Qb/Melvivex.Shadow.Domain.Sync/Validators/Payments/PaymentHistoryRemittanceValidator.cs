/*
 * Flags a remittance whose paid amount is greater than its bill's balance due, such as 120 paid
 * against 100 due. Remittances without a bill pass.
 */
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators.Payments
{
    public class PaymentHistoryRemittanceValidator : AbstractValidator<Remittance>
    {
        public PaymentHistoryRemittanceValidator()
        {
            When(x => x.Bill != null, () => RuleFor(x => x)
                .Must(x => x.AmountPaid <= x.Bill.BalanceDue)
                .WithMessage(Resources.RemittanceOverAppliesBill));
        }
    }
}
