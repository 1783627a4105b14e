/*
 * Holds the shared remittance rules. A reference number is always required, and a bill that is
 * present must not be void and must not be over-applied.
 */
using System;
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators.Payments
{
    public class PaymentRemittanceValidator : AbstractValidator<Remittance>
    {
        public PaymentRemittanceValidator()
        {
            RuleFor(r => r.InvoiceNumber)
                .Must(i => !string.IsNullOrEmpty(i))
                .WithMessage(string.Format(Resources.PropertyAbsentMessage, "Reference Number"));

            When(r => r.Bill != null, ShouldSatisfyBillingRequirements);
        }

        private void ShouldSatisfyBillingRequirements()
        {
            RuleFor(r => r.Bill)
                .Must(x => !x.IsVoid)
                .WithMessage(Resources.AppliedBillVoidedMessage);

            // Amounts are compared by size so that negative values work too. An applied amount of
            // -50 against a balance of -40 fails because 50 is greater than 40.
            RuleFor(r => r)
                .Must(r => Math.Abs(r.AppliedAmount) <= Math.Abs(r.Bill.BalanceDue))
                .WithMessage(Resources.RemittanceOverAppliesBill);
        }
    }
}
