/*
 * Accepts only US dollars. A non-blank code is compared case-insensitively with "USD", and only
 * when the code is blank is the name compared with "US Dollar". A currency with both code and name
 * blank matches neither When, so it passes. Only a name-based failure publishes a
 * ValidationFailureMessage through the messenger; a bad code fails silently.
 */
using System;
using System.Linq;
using FluentValidation;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators
{
    public class CurrencyValidator : AbstractValidator<Currency>
    {
        private static readonly string[] ValidCurrencyNames = { "US Dollar" };
        private static readonly string[] ValidCurrencyCodes = { "USD" };
        /// <summary>
        /// Used only by SendValidationMessage to publish name-based failures.
        /// </summary>
        private readonly IMessenger _messenger;

        public CurrencyValidator(IMessenger messenger)
        {
            _messenger = messenger;
            // For example, the code "usd" passes and the code "EUR" fails, whatever the name says.
            When(x => !string.IsNullOrWhiteSpace(x.Code), () => RuleFor(x => x).Must(x => ValidCurrencyCodes.Any(c => string.Equals(c, x.Code, StringComparison.CurrentCultureIgnoreCase))));
            When(x => string.IsNullOrWhiteSpace(x.Code) && !string.IsNullOrWhiteSpace(x.Name), () =>
                RuleFor(x => x)
                    .Must(x => ValidCurrencyNames.Any(n => string.Equals(n, x.Name, StringComparison.CurrentCultureIgnoreCase)))
                    .OnAnyFailure(x => SendValidationMessage(x)));
        }

        /// <summary>
        /// Called only from the name branch, where the code is blank. A null or empty code shows as
        /// "Not available", while a whitespace-only code is passed through as it is.
        /// </summary>
        private void SendValidationMessage(Currency currency)
        {
            _messenger.Send(new ValidationFailureMessage(currency.GetType(),
                string.Format(Resources.InvalidCurrency, currency.Name,
                    string.IsNullOrEmpty(currency.Code) ? "Not available" : currency.Code)));
        }
    }
}
