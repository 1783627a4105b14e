/*
 * Adds bill rules on top of BillValidator's: the reference number must be under 21 characters, and
 * a vendor must be linked but not flagged as a duplicate. Expense lines must balance against the
 * total and each must be mapped. ClientReferenceId must still be null.
 */
using System;
using System.Linq;
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators
{
    public class BillDownValidator : BillValidator
    {
        public BillDownValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            When(b => b.InvoiceNumber != null, () => RuleFor(b => b.InvoiceNumber).Must(i => i.Length < 21)
                .WithMessage(
                    string.Format(Resources.PropertyExceedsLimitMessage, "Reference Number", "QuickBooks")));

            When(b => b.Vendor != null, () =>
            {
                // The two vendor rules split the link statuses so that each status fails at most
                // one of them. Linked passes both. LinkingFailedDuplicateInQuickBooks passes this
                // rule and fails only the duplicate rule. Any other status fails only this rule.
                RuleFor(b => b.Vendor).Must(v => v.LinkStatus == LinkStatus.Linked || v.LinkStatus == LinkStatus.LinkingFailedDuplicateInQuickBooks)
                    .WithMessage(
                        string.Format(Resources.PropertyUnlinkedMessage, "Vendor"));

                RuleFor(b => b.Vendor).Must(v => v.LinkStatus != LinkStatus.LinkingFailedDuplicateInQuickBooks)
                    .WithMessage(
                        string.Format(Resources.PropertyDuplicateEntityMessage, "Vendor"));
            });

            // A bill with no expense lines skips both the balance check and the mapping check.
            When(b => b.ExpenseLines.Any(), () =>
            {
                // Both sides are rounded to cents with Math.Round's default banker's rounding. For
                // example, a total of 100.004 against lines of 50.00 and 50.00 gives 100.00 on
                // each side and is treated as balanced.
                RuleFor(b => b).Must(b => Math.Round(b.TotalAmount, 2) == Math.Round(b.ExpenseLines.Sum(e => e.Amount), 2))
                    .WithMessage("Bill is not in balance.");
                RuleFor(b => b)
                    .Must(b => b.ExpenseLines.All(ex => ex.GlAccount != null || ex.PackageItem != null))
                    .WithMessage("All expense lines must be mapped to a GL account or item");
            });

            RuleFor(b => b.ClientReferenceId)
                .Must(c => c == null)
                .WithMessage(string.Format(Resources.PropertyMustBeNullMessage, "Client Reference ID"));
        }
    }
}
