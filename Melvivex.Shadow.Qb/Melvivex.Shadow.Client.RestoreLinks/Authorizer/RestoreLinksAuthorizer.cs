/*
 * Supplies the restore-links workflow's authorization settings to the shared authorizer base. The
 * class names one required permission and the sync-action text, and exposes the base
 * AuthorizeAsync through its own interface. The constructor only forwards its three dependencies
 * to the base.
 */
namespace Melvivex.Shadow.Client.RestoreLinks.Authorizer
{
    using System.Threading.Tasks;
    using System.Windows;
    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Authorization;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.RestoreLinks.Properties;

    /// <summary>
    /// Authorizer class for restore links workflow
    /// </summary>
    public class RestoreLinksAuthorizer : 
        Integration.Authorization.Authorizer,
        IRestoreLinksAuthorizer
    {
        public RestoreLinksAuthorizer(
            IPermissionValidator permissionValidator,
            IWorkflowRenderer renderer,
            IFailedAuthorizationViewModelFactory failedAuthViewModelFactory)
            : base(permissionValidator, renderer, failedAuthViewModelFactory)
        {
        }

        protected override string[] RequiredPermissions
        {
            // A new one-element array is built on every read, so a caller that changes it cannot
            // affect later reads.
            get { return new[] { "ManageContacts" }; }
        }

        protected override string SyncAction
        {
            get { return Resources.AuthorizationSyncAction; }
        }

        /// <summary>
        /// As an explicit implementation, this is reachable only through an IRestoreLinksAuthorizer
        /// reference; it returns the base class's task unchanged.
        /// </summary>
        Task<WorkflowStatus> IRestoreLinksAuthorizer.AuthorizeAsync()
        {
            return base.AuthorizeAsync();
        }
    }
}
