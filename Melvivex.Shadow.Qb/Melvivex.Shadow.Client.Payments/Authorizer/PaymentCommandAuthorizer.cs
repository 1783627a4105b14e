/*
 * Connects the payment-command case to the shared Authorizer base. The constructor passes its
 * three dependencies on unchanged, and the two overrides supply the permission names and the sync
 * action text.
 */
namespace Melvivex.Shadow.Client.Payments.Authorizer
{
    using System.Threading.Tasks;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Authorization;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.Payments.Properties;

    public class PaymentCommandAuthorizer : Integration.Authorization.Authorizer, IPaymentCommandAuthorizer
    {
        public PaymentCommandAuthorizer(
            IPermissionValidator permissionValidator,
            IWorkflowRenderer renderer,
            IFailedAuthorizationViewModelFactory failedAuthViewModelFactory)
            : base(permissionValidator, renderer, failedAuthViewModelFactory)
        {
        }

        /// <summary>
        /// Each read builds a new array, so a caller that edits the result does not affect later
        /// reads.
        /// </summary>
        protected override string[] RequiredPermissions { get { return new[] { "CreateCheck", "ManageContacts" }; } }
        protected override string SyncAction { get { return Resources.SendPaymentsAuthSyncAction; } }

        /// <summary>
        /// Explicit implementation, so it can only be called through the interface; it calls the
        /// base method non-virtually and returns that task without awaiting it.
        /// </summary>
        Task<WorkflowStatus> IPaymentCommandAuthorizer.AuthorizeAsync()
        {
            return base.AuthorizeAsync();
        }
    }
}
