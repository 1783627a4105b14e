/*
 * Adds upload checks to the inherited bill rules. A client reference ID is required. An alert that
 * says several vendors matched blocks the bill. A vendor marked as excluded from sync is rejected.
 * SendBillUpValidator builds on this set.
 */
using FluentValidation;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Client.StringResources.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators.Bills
{
    public class SelectBillUpValidator : BillValidator
    {
        public SelectBillUpValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            // Only null fails; an empty ID passes this rule.
            RuleFor(b => b.ClientReferenceId)
                .Must(c => c != null)
                .WithMessage(string.Format(Properties.Resources.PropertyAbsentMessage, "Client Reference ID"));

            // Fails when the bill's alert text equals the multiple-vendor-matches text, and
            // reports that same text as the error.
            RuleFor(b => b.AlertMessage)
                .Must(m => m != PublicResources.MultipleVendorMatchesAlertMessage)
                .WithMessage(PublicResources.MultipleVendorMatchesAlertMessage);

            // The When guard keeps a bill with no vendor from being dereferenced here; presence of
            // a vendor is not checked in this class.
            When(b => b.Vendor != null, () =>
            {
                RuleFor(b => b.Vendor)
                    .Must(v => !v.IsSyncExcluded)
                    .WithMessage(string.Format(Properties.Resources.EntityExcludedMessage, "Vendor"));
            });
        }
    }
}
