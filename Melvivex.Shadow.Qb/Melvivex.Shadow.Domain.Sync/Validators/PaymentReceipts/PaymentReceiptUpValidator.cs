/*
 * Validates receipts in the up direction. Before the inherited receipt rules run, each remittance
 * line is checked with the supplied line validator, or a default one, through an extension that
 * works with alerts on the lines. The receipt rules then reject a customer marked as
 * sync-excluded. When credit memos are present, they also reject any invoice line that is not
 * fully applied.
 */
using System.Linq;
using FluentValidation;
using FluentValidation.Results;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts
{
    public class PaymentReceiptUpValidator : PaymentReceiptValidator
    {
        private readonly AbstractValidator<PaymentReceiptRemittance> _remittanceValidator;

        public PaymentReceiptUpValidator(AbstractValidator<PaymentReceiptRemittance> remittanceValidator, CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            _remittanceValidator = remittanceValidator;
            AddRules();
        }

        /// <summary>
        /// Leaves _remittanceValidator null, so Validate creates a new default line validator on
        /// every call.
        /// </summary>
        public PaymentReceiptUpValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            AddRules();
        }

        public override ValidationResult Validate(ValidationContext<PaymentReceipt> context)
        {
            var instance = context.InstanceToValidate;
            // The line validation runs first, and the inherited rule that checks every line's
            // IsValid runs afterwards inside base.Validate.
            if (instance != null)
            {
                instance.Remittance.ValidateEntityWithAlerts(_remittanceValidator ?? new PaymentReceiptUpRemittanceValidator());
            }
            return base.Validate(context);
        }

        private void AddRules()
        {
            When(r => r.Customer != null, () =>
                RuleFor(r => r.Customer)
                    .Must(c => !c.IsSyncExcluded)
                    .WithMessage(string.Format(Resources.EntityExcludedMessage, "Customer")));
            // Applies only when at least one credit memo line exists. Every invoice line must then
            // apply exactly its invoice's total; for example, an invoice total of 100 with 60
            // applied fails.
            When(r => r.Remittance != null && r.Remittance.Any(x => x.RemittanceType == RemittanceType.CreditMemo), () =>
                RuleFor(r => r.Remittance)
                    .Must(x => x
                                   .Where(y => y.RemittanceType == RemittanceType.Invoice)
                                   .All(y => y.Invoice?.TotalAmount == y.AppliedAmount))
                    .WithMessage(Resources.PartiallyAppliedInvoicesWithCreditsNotSupportedMessage));
        }
    }
}
