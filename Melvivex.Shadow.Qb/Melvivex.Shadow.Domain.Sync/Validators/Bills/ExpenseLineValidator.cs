/*
 * Rejects an expense line, with the message "Expense Line is not mapped", unless it has a package
 * item or a GL account.
 */
using FluentValidation;

namespace Melvivex.Shadow.Domain.Sync.Validators.Bills
{
    public class ExpenseLineValidator : AbstractValidator<ExpenseLine>
    {
        public ExpenseLineValidator()
        {
            RuleFor(e => e)
                .Must(e => e.PackageItem != null || e.GlAccount != null)
                .WithMessage("Expense Line is not mapped");
        }
    }
}
