/*
 * Checks a payment-history record for a vendor, a remittance list, a client reference ID, an
 * amount in range and a memo length, and requires every remittance to be valid. The overridden
 * Validate first runs a new PaymentHistoryRemittanceValidator on each remittance and then returns
 * the base result.
 */
using System.Linq;
using FluentValidation;
using FluentValidation.Results;
using Melvivex.Shadow.Domain.Sync.Properties;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Domain.Sync.Validators.Payments
{
    public class PaymentHistoryValidator : AbstractValidator<Payment>
    {
        public PaymentHistoryValidator()
        {
            RuleFor(p => p.Vendor)
                .Must(v => v != null)
                .WithMessage(string.Format(Resources.PropertyAbsentMessage, "Vendor"));

            RuleFor(p => p.Remittances)
                .Must(i => i != null)
                .WithMessage(string.Format(Resources.PropertyAbsentMessage, "Remittance"));

            // The guard keeps All from running on a null list, which the rule above already
            // reports. An empty list passes.
            When(r => r.Remittances != null,
                () => RuleFor(r => r.Remittances)
                    .Must(x => x.All(y => y.IsValid))
                    .WithMessage(string.Format(Resources.PropertyInvalidMessage, "Remittance")));

            // Together with the upper bound below, amounts from 0.01 to 10000000.00 pass, while 0
            // and 10000000.01 fail with separate messages.
            RuleFor(b => b.Amount)
                .Must(b => b > 0)
                .WithMessage(string.Format(Resources.PropertyLessThanMinimumMessage, "Payment Amount", "$0.01"));

            RuleFor(p => p.ClientReferenceId)
                .Must(c => !string.IsNullOrEmpty(c))
                .WithMessage(string.Format(Resources.PropertyAbsentMessage, "Client Reference ID"));

            RuleFor(b => b.Amount)
                .Must(b => b <= 10000000m)
                .WithMessage(string.Format(Resources.PropertyExceedsSpecificLimitMessage, "Payment Amount", "$10,000,000.00"));

            // A null memo is accepted. Only a non-null memo longer than 100 characters fails.
            When(p => p.Memo != null, () => RuleFor(p => p.Memo)
                                              .Must(m => m.Length <= 100)
                                              .WithMessage(string.Format(Resources.PropertyExceedsLimitMessage, "Memo", "Melvivex")));
        }

        public override ValidationResult Validate(ValidationContext<Payment> context)
        {
            var instance = context.InstanceToValidate;
            // Each remittance is validated before base.Validate runs, so this step comes before
            // the rule that reads IsValid on every remittance.
            if (instance != null && instance.Remittances != null)
                instance.Remittances.ForEach(x => x.ValidateEntityWithAlerts(new PaymentHistoryRemittanceValidator()));
            return base.Validate(context);
        }
    }
}
