/*
 * Connects the receipt-up case to the shared Authorizer base. The constructor simply forwards its
 * dependencies, and the class customizes only the required permissions and the sync action, which
 * is read from PaymentReceiptsUpAuthSyncAction.
 */
namespace Melvivex.Shadow.Client.Payments.Authorizer
{
    using System.Threading.Tasks;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Authorization;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.Payments.Properties;

    public class PaymentReceiptUpAuthorizer : Integration.Authorization.Authorizer, IPaymentReceiptUpAuthorizer
    {
        public PaymentReceiptUpAuthorizer(
            IPermissionValidator permissionValidator,
            IWorkflowRenderer renderer,
            IFailedAuthorizationViewModelFactory failedAuthViewModelFactory)
            : base(permissionValidator, renderer, failedAuthViewModelFactory)
        {
        }

        /// <summary>
        /// The names are rebuilt into a new array on every read, so edits to a returned copy are
        /// not kept.
        /// </summary>
        protected override string[] RequiredPermissions { get { return new[] { "CreateCheck", "ManageContacts" }; } }
        protected override string SyncAction { get { return Resources.PaymentReceiptsUpAuthSyncAction; } }

        /// <summary>
        /// Explicit interface implementation that calls the base AuthorizeAsync non-virtually and
        /// returns its task unawaited.
        /// </summary>
        Task<WorkflowStatus> IPaymentReceiptUpAuthorizer.AuthorizeAsync()
        {
            return base.AuthorizeAsync();
        }
    }
}
