/*
 * Checks an Address before it is sent on. Line1, City, StateProvince and PostalCode must be
 * non-empty, and each non-null text field has a maximum length. The postal code also needs at
 * least 5 characters and must match a US ZIP pattern. Every length and pattern rule sits inside a
 * When that requires a non-null value, so a null field is reported only by its presence rule and
 * Length is never read on null. An empty string is non-null, so an empty postal code fails the
 * presence, minimum-length and pattern rules together and yields three messages.
 */
using System.Text.RegularExpressions;
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators
{
    public class AddressUpValidator : AbstractValidator<Address>
    {
        /// <summary>
        /// Accepts five digits, optionally followed by four more with or without a hyphen. For
        /// example, "12345", "12345-6789" and "123456789" match, while "1234" and "12345-67" fail.
        /// The leading lookaheads reject a value that starts with five zeros, such as "00000".
        /// </summary>
        private const string PostalCodeRegexPattern = @"(?!0{5})(?!0{9})(?!0{5}-0{4})^\d{5}([\-]?\d{4})?$";

        public AddressUpValidator()
        {
            RuleFor(a => a.Line1)
                .Must(x => !string.IsNullOrEmpty(x))
                .WithMessage(string.Format(Resources.PropertyAbsentMessage,
                "Address Line 1"));

            // Line2 has no presence rule, so a null Line2 passes; only its length is limited, by
            // the next block.
            When(a => a.Line1 != null, () =>
                RuleFor(a => a.Line1)
                .Must(x => x.Length <= 240)
                .WithMessage(
                    string.Format(Resources.PropertyExceedsLimitMessage,
                        "Address Line 1",
                        "Melvivex")));

            When(a => a.Line2 != null, () =>
                RuleFor(a => a.Line2)
                .Must(x => x.Length <= 240)
                .WithMessage(
                    string.Format(Resources.PropertyExceedsLimitMessage,
                        "Address Line 2",
                        "Melvivex")));

            RuleFor(a => a.City)
                .Must(x => !string.IsNullOrEmpty(x))
                .WithMessage(string.Format(Resources.PropertyAbsentMessage,
                "City"));

            When(a => a.City != null, () =>
                RuleFor(a => a.City)
                .Must(x => x.Length <= 35)
                .WithMessage(
                    string.Format(Resources.PropertyExceedsLimitMessage,
                        "City",
                        "Melvivex")));

            RuleFor(a => a.StateProvince)
                .Must(x => !string.IsNullOrEmpty(x))
                .WithMessage(string.Format(Resources.PropertyAbsentMessage,
                "State"));

            When(a => a.StateProvince != null, () =>
                RuleFor(a => a.StateProvince)
                .Must(x => x.Length <= 150)
                .WithMessage(
                    string.Format(Resources.PropertyExceedsLimitMessage,
                        "State",
                        "Melvivex")));

            RuleFor(a => a.PostalCode)
                .Must(x => !string.IsNullOrEmpty(x))
                .WithMessage(string.Format(Resources.PropertyAbsentMessage,
                "Postal Code"));

            // These three rules are independent, so one bad value can fail several of them. For
            // example, "123" fails both the minimum length and the pattern.
            When(a => a.PostalCode != null, () => {
                RuleFor(a => a.PostalCode)
                .Must(x => x.Length >= 5)
                .WithMessage(
                    string.Format(Resources.PropertyLessThanMinimumMessage,
                        "Postal Code", "5 digits"));

                RuleFor(a => a.PostalCode)
                .Must(x => x.Length <= 20)
                .WithMessage(
                    string.Format(Resources.PropertyExceedsLimitMessage,
                        "Postal Code",
                        "Melvivex"));

                RuleFor(a => a.PostalCode)
                .Must(x => Regex.IsMatch(x, PostalCodeRegexPattern))
                .WithMessage(string.Format(Resources.PostalCodeInvalidMessage));
            });
        }
    }
}
