/*
 * Connects the receipt-down case to the shared Authorizer base. Its three constructor dependencies
 * go straight to the base, and the overrides give the permission names and the sync action drawn
 * from PaymentReceiptDownAuthSyncAction.
 */
namespace Melvivex.Shadow.Client.Payments.Authorizer
{
    using System.Threading.Tasks;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Authorization;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.Payments.Properties;

    public class PaymentReceiptDownAuthorizer : Integration.Authorization.Authorizer, IPaymentReceiptDownAuthorizer
    {
        public PaymentReceiptDownAuthorizer(
            IPermissionValidator permissionValidator,
            IWorkflowRenderer renderer,
            IFailedAuthorizationViewModelFactory failedAuthViewModelFactory)
            : base(permissionValidator, renderer, failedAuthViewModelFactory)
        {
        }

        /// <summary>
        /// A new two-element array is created each time, so a caller's changes do not carry over to
        /// later reads.
        /// </summary>
        protected override string[] RequiredPermissions { get { return new[] { "CreateCheck", "ManageContacts" }; } }
        protected override string SyncAction { get { return Resources.PaymentReceiptDownAuthSyncAction; } }

        /// <summary>
        /// This can only be invoked through the interface type, and the base task is passed back as
        /// is.
        /// </summary>
        Task<WorkflowStatus> IPaymentReceiptDownAuthorizer.AuthorizeAsync()
        {
            return base.AuthorizeAsync();
        }
    }
}
