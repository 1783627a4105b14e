/*
 * Connects the payments-down case to the shared Authorizer base. It forwards the validator,
 * renderer and failed-authorization factory to the base constructor and overrides only the
 * permission list and the sync action.
 */
namespace Melvivex.Shadow.Client.Payments.Authorizer
{
    using System.Threading.Tasks;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Authorization;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.Payments.Properties;

    public class PaymentDownAuthorizer : Integration.Authorization.Authorizer, IPaymentDownAuthorizer
    {
        public PaymentDownAuthorizer(
            IPermissionValidator permissionValidator,
            IWorkflowRenderer renderer,
            IFailedAuthorizationViewModelFactory failedAuthViewModelFactory)
            : base(permissionValidator, renderer, failedAuthViewModelFactory)
        {
        }

        /// <summary>
        /// The same two permission names are returned in a new array on every access.
        /// </summary>
        protected override string[] RequiredPermissions { get { return new[] { "CreateCheck", "ManageContacts" }; } }
        /// <summary>
        /// The sync action text comes from the PaymentsDownAuthSyncAction resource.
        /// </summary>
        protected override string SyncAction { get { return Resources.PaymentsDownAuthSyncAction; } }

        /// <summary>
        /// Reachable only through IPaymentDownAuthorizer; it returns the base task directly.
        /// </summary>
        Task<WorkflowStatus> IPaymentDownAuthorizer.AuthorizeAsync()
        {
            return base.AuthorizeAsync();
        }
    }
}
