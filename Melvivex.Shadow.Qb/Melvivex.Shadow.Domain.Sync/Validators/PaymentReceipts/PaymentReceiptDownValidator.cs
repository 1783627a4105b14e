/*
 * Validates a payment receipt in the down direction. It adds two things to the inherited receipt
 * rules: a receipt that has a customer needs that customer to be linked, and its remittance lines
 * must agree on one AR account. The rules are registered in the constructor, after the base
 * constructor has added its own. A null customer skips the customer rule, and a null or empty
 * remittance list skips the account rules.
 */
using System.Linq;
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts
{
    public class PaymentReceiptDownValidator : PaymentReceiptValidator
    {
        public PaymentReceiptDownValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            When(r => r.Customer != null, () =>
                RuleFor(r => r.Customer)
                    .Must(c => c.LinkStatus == LinkStatus.Linked)
                    .WithMessage(string.Format(Resources.PropertyUnlinkedMessage, "Customer")));
            // Counts the distinct non-null AR account ids over all remittance lines, ignoring
            // lines without an account. For example, ids A, A and null count as 1 and pass, while
            // A and B count as 2 and fail.
            When(r => r.Remittance != null && r.Remittance.Any(), () =>
                RuleFor(x => x
                                 .Remittance
                                 .Select(y => y.GetARAccountListIdOrDefault())
                                 .Where(y => y != null)
                                 .Distinct()
                                 .Count())
                    .Must(x => x < 2)
                    .WithMessage(Client.StringResources.Properties.PublicResources.MultipleArAccountsAlertMessage));
            // Runs only when there is more than one invoice line. A null account beside any other
            // value fails: distinct invoice ids {A, null} give a count of 2 and contain null,
            // while {null, null} collapse to {null} and pass.
            When(HasRemittanceWithMultipleInvoices, () =>
                RuleFor(x => x
                                 .Remittance
                                 .Where(y => y.RemittanceType == RemittanceType.Invoice)
                                 .Select(y => y.GetARAccountListIdOrDefault())
                                 .Distinct())
                    .Must(x => !x.Contains(null) || x.Count() <= 1)
                    .WithMessage(Client.StringResources.Properties.PublicResources.NullArAccountsAlertMessage));
        }

        /// <summary>
        /// Returns false for a null remittance list, otherwise whether strictly more than one line
        /// has the invoice type; credit memo lines are not counted.
        /// </summary>
        private static bool HasRemittanceWithMultipleInvoices(PaymentReceipt paymentReceipt)
        {
            if (paymentReceipt.Remittance != null)
            {
                return paymentReceipt
                    .Remittance
                    .Count(x => x.RemittanceType == RemittanceType.Invoice) > 1;
            }
            return false;
        }
    }
}
