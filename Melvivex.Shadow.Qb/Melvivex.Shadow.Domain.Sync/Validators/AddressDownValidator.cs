/*
 * Checks that address fields fit QuickBooks length limits. Lines one to four may hold at most 41
 * characters, City 31, StateProvince 21 and PostalCode 13. Each rule runs only when its field is
 * non-null, so missing fields pass. A failing field produces the limit message formatted with its
 * label and "QuickBooks". Every rule is set up once in the constructor.
 */
using FluentValidation;

using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators {
    /// <summary>
    /// Class validating that an Address model does not exceed the down-stream accounting business rules
    /// for character limitations
    /// </summary>
    public class AddressDownValidator : AbstractValidator<Address> {
        public AddressDownValidator() {
            // The limit is inclusive, so 41 characters pass and 42 fail, and an empty string
            // passes. The null guard is needed because the check reads Length.
            When(a => a.Line1 != null, () => RuleFor(a => a.Line1).Must(x => x.Length <= 41)
            .WithMessage(string.Format(Resources.PropertyExceedsLimitMessage, "Address Line 1", "QuickBooks")));

            When(a => a.Line2 != null, () => RuleFor(a => a.Line2).Must(x => x.Length <= 41)
            .WithMessage(string.Format(Resources.PropertyExceedsLimitMessage, "Address Line 2", "QuickBooks")));

            When(a => a.Line3 != null, () => RuleFor(a => a.Line3).Must(x => x.Length <= 41)
            .WithMessage(string.Format(Resources.PropertyExceedsLimitMessage, "Address Line 3", "QuickBooks")));

            When(a => a.Line4 != null, () => RuleFor(a => a.Line4).Must(x => x.Length <= 41)
            .WithMessage(string.Format(Resources.PropertyExceedsLimitMessage, "Address Line 4", "QuickBooks")));

            // City allows at most 31 characters.
            When(a => a.City != null, () => RuleFor(a => a.City).Must(x => x.Length <= 31)
            .WithMessage(string.Format(Resources.PropertyExceedsLimitMessage, "City", "QuickBooks")));

            // StateProvince allows at most 21 characters, and its message uses the label "State".
            When(a => a.StateProvince != null, () => RuleFor(a => a.StateProvince).Must(x => x.Length <= 21)
            .WithMessage(string.Format(Resources.PropertyExceedsLimitMessage, "State", "QuickBooks")));

            // Example: "12345-6789" has 10 characters and passes, while any value over 13
            // characters fails.
            When(a => a.PostalCode != null, () => RuleFor(a => a.PostalCode).Must(x => x.Length <= 13)
            .WithMessage(string.Format(Resources.PropertyExceedsLimitMessage, "Postal Code", "QuickBooks")));
        }
    }
}
