/*
 * Rejects a bank account that has no client reference ID or is not active. Each rule adds its own
 * resource message and runs independently of the other.
 */
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators.Payments
{
    public class BankAccountValidator : AbstractValidator<BankAccount>
    {
        public BankAccountValidator()
        {
            RuleFor(p => p.ClientReferenceId)
                .Must(c => !string.IsNullOrEmpty(c))
                .WithMessage(string.Format(Resources.PropertyAbsentMessage, "Client Reference ID"));

            RuleFor(p => p.IsActive)
                .Must(i => i)
                .WithMessage(Resources.BankAccountInactiveMessage);
        }
    }
}
