/*
 * Validates any DocumentBase so that a document carrying a currency must have one that reports
 * IsValid. Validate first runs the currency's own validation with the injected CurrencyValidator
 * through ValidateEntityWithAlerts. After that it runs the rules registered in the constructor. A
 * document with no currency skips both steps.
 */
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators {
    public class AccountingDocumentValidator<T> : AbstractValidator<T> where T : DocumentBase {
        private readonly CurrencyValidator _currencyValidator;

        public AccountingDocumentValidator(CurrencyValidator currencyValidator) {
            _currencyValidator = currencyValidator;

            // The guard makes a missing currency pass, and it keeps the IsValid check from
            // dereferencing null.
            When(x => x.Currency != null, () => {
                RuleFor(x => x.Currency).Must(c => c.IsValid)
                .WithMessage(Resources.UnsupportedCurrencyMessage);
            });
        }

        public override FluentValidation.Results.ValidationResult Validate(ValidationContext<T> context) {
            var instance = context.InstanceToValidate;
            var doc = (DocumentBase)instance;

            // A null instance casts to null, so only the base rules run.
            if(doc == null) {
                return base.Validate(context);
            }

            var currency = doc.Currency;

            if(currency == null) {
                return base.Validate(context);
            }

            // This runs before base.Validate, ahead of the IsValid rule.
            currency.ValidateEntityWithAlerts(_currencyValidator);

            return base.Validate(context);
        }
    }
}
