/*
 * Creates payment summaries that carry a flag for whether the current user may sign checks.
 */
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.ViewModels;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Payments.Factories
{
    public class PaymentSummaryFactory
    {
        private readonly bool _userCanSignChecks;

        public PaymentSummaryFactory(IPermissionValidator permissionValidator)
        {
            permissionValidator.RequireNotNull("permissionValidator");

            // The "SignCheck" permission is checked once, here in the constructor. Every summary
            // made by this instance reuses that result, so a permission change afterwards is not
            // reflected.
            _userCanSignChecks = permissionValidator.UserIsAuthorized(new[] { "SignCheck" });
        }

        public PaymentSummary MakePaymentSummary(Common.ViewModels.SelectableItemViewModel<PaymentCommandUpViewModel>[] payments)
        {
            return new PaymentSummary(payments, _userCanSignChecks);
        }
    }
}
