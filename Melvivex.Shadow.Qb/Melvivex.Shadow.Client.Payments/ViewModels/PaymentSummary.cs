/*
 * Builds, once and in its constructor, the confirmation text for the selected payments. The text
 * gives the count and total of payments to be sent, the count and total of those needing approval,
 * and the count of voids. A payment needs approval when its bank account requires more signatures
 * than the user can supply, which is one if the user can sign checks and zero otherwise.
 */
using System.Linq;
using System.Text;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class PaymentSummary
    {
        private readonly bool _userCanSignChecks;
        private const string SentFormat = "{0} payment{1} totaling {2:C} will be sent.";
        private const string PendingFormat = "{0} payment{1} totaling {2:C} will require approval.";
        private const string VoidFormat = "{0} payment{1} will be voided.";

        private readonly string _summary;

        public PaymentSummary(SelectableItemViewModel<PaymentCommandUpViewModel>[] payments, bool userCanSignChecks)
        {
            payments.RequireNotNull("payments");
            _userCanSignChecks = userCanSignChecks;

            // Only selected items are summarised. Unselected payments take no part in any count or
            // total.
            var selectedPayments = payments.Where(x => x.Selected).ToArray().Select(x => x.Item.Payment).ToList();

            var hasSelected = selectedPayments.Any();
            // A void payment whose account needs approval is left out of the sent group but still
            // counts in both the approval group and the void group.
            var countsToBeSent = selectedPayments.Count(x => !RequiresApproval(x) && !x.IsVoid);
            var sumSent = selectedPayments.Where(x => !RequiresApproval(x) && !x.IsVoid).Sum(p => p.Amount);
            var countToRequireApproval = selectedPayments.Count(RequiresApproval);
            var sumToRequireApproval = selectedPayments.Where(RequiresApproval).Sum(p => p.Amount);
            var countOfVoids = selectedPayments.Count(x => x.IsVoid);

            _summary = string.Empty;

            if (hasSelected)
            {
                var sb = new StringBuilder();

                if (countsToBeSent > 0)
                    sb.Append(string.Format(SentFormat, countsToBeSent, Pluralize(countsToBeSent), sumSent));

                // Puts a line break between the sent line and the approval line, but only when
                // both are present.
                if (countsToBeSent > 0 && countToRequireApproval > 0)
                    sb.AppendLine();

                if (countToRequireApproval > 0)
                    sb.Append(string.Format(PendingFormat, countToRequireApproval, Pluralize(countToRequireApproval), sumToRequireApproval));

                // Any sent or approval line is followed by a break, even with no void line after
                // it. For example, 2 to send and 1 to approve gives "2 payments totaling $50.00
                // will be sent.", a newline, the approval line and a trailing newline. The
                // currency shown comes from {2:C} with the current culture.
                if (countToRequireApproval > 0 || countsToBeSent > 0)
                    sb.AppendLine();

                if (countOfVoids > 0)
                    sb.Append(string.Format(VoidFormat, countOfVoids, Pluralize(countOfVoids)));

                _summary = sb.ToString();
            }
        }

        public override string ToString()
        {
            return _summary;
        }

        private static string Pluralize(int count)
        {
            // 1 gives "payment". 0 or 2 give "payments".
            return count == 1 ? string.Empty : "s";
        }

        private bool RequiresApproval(Payment payment)
        {
            // For example, an account needing 2 signatures needs approval even when the user can
            // sign, since 2 > 1. An account needing 1 signature needs approval only when the user
            // cannot sign, since 1 > 0.
            int userSignatures = _userCanSignChecks ? 1 : 0;
            return payment.BankAccount.NumberRequiredSignatures > userSignatures;
        }
    }
}
