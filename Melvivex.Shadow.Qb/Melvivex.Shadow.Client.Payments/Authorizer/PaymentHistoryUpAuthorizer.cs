/*
 * Connects the payment-history-up case to the shared Authorizer base. The constructor adds no
 * logic of its own. The subclass supplies two permission names and a sync action string read from
 * the PaymentHistoryUpAuthSyncAction resource.
 */
namespace Melvivex.Shadow.Client.Payments.Authorizer
{
    using System.Threading.Tasks;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Authorization;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.Payments.Properties;

    public class PaymentHistoryUpAuthorizer : Integration.Authorization.Authorizer, IPaymentHistoryUpAuthorizer
    {
        public PaymentHistoryUpAuthorizer(
            IPermissionValidator permissionValidator,
            IWorkflowRenderer renderer,
            IFailedAuthorizationViewModelFactory failedAuthViewModelFactory)
            : base(permissionValidator, renderer, failedAuthViewModelFactory)
        {
        }

        /// <summary>
        /// Allocated fresh per read, so one caller cannot change the names that another caller
        /// sees.
        /// </summary>
        protected override string[] RequiredPermissions { get { return new[] { "CreateCheck", "ManageContacts" }; } }
        protected override string SyncAction { get { return Resources.PaymentHistoryUpAuthSyncAction; } }

        /// <summary>
        /// The explicit interface member forwards to the inherited AuthorizeAsync with a
        /// non-virtual base call, so any later override in a subclass is bypassed here.
        /// </summary>
        Task<WorkflowStatus> IPaymentHistoryUpAuthorizer.AuthorizeAsync()
        {
            return base.AuthorizeAsync();
        }
    }
}
