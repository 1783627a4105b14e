/*
 * Validates a bill coming down: it checks every expense line on its own, then runs the inherited
 * bill rules plus one that needs all expense lines valid. The per-line pass must run inside
 * Validate before the base rules, because the constructor's rule reads each line's IsValid.
 */
using FluentValidation.Results;
using Melvivex.Shadow.Domain.Sync.Validators.Invoices;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Domain.Sync;
using FluentValidation;
using System.Linq;


namespace Melvivex.Shadow.Domain.Sync.Validators.Bills
{
    public class SelectBillDownValidator : BillDownValidator
    {
        public SelectBillDownValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            // A bill with a null ExpenseLines skips this rule, so All is never called on null.
            When(b => b.ExpenseLines != null, () =>
            {
                RuleFor(b => b.ExpenseLines)
                    .Must(x => x.All(e => e.IsValid))
                    .WithMessage(string.Format(Properties.Resources.PropertyInvalidMessage, "Expense Lines"));
            });
        }

        public override ValidationResult Validate(ValidationContext<Bill> context)
        {
            var instance = context.InstanceToValidate;
            // Fails early on a null bill, before ExpenseLines is read.
            instance.RequireNotNull("instance");
            
            // Runs the expense-line validator over the lines before base.Validate evaluates the
            // IsValid rule set up in the constructor.
            instance.ExpenseLines.ValidateEntityWithAlerts(new ExpenseLineValidator());

            return base.Validate(context);
        }
    }
}
