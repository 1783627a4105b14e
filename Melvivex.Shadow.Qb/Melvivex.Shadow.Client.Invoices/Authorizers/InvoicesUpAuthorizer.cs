/*
 * Supplies the shared Authorizer base with the permission names and sync action text for invoice
 * authorization, and routes IInvoicesUpAuthorizer.AuthorizeAsync to the base implementation.
 */
#region

using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Authorization;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Invoices.Properties;

#endregion

namespace Melvivex.Shadow.Client.Invoices.Authorizers
{
    public class InvoicesUpAuthorizer : Authorizer, IInvoicesUpAuthorizer
    {
        public InvoicesUpAuthorizer(
            IPermissionValidator permissionValidator,
            IWorkflowRenderer renderer,
            IFailedAuthorizationViewModelFactory failedAuthViewModelFactory)
            : base(permissionValidator, renderer, failedAuthViewModelFactory)
        {
        }

        protected override string[] RequiredPermissions
        {
            get
            {
                // Builds a new four-name array on every read, so a caller that changes one result
                // does not affect the next.
                return new[]
                {
                    "ModifyInvoices", 
                    "VoidInvoices", 
                    "UnvoidInvoices", 
                    "ManageContacts"
                };
            }
        }

        protected override string SyncAction
        {
            // Looked up from the Invoices resources on each access.
            get { return Resources.InvoicesUpAuthSyncAction; }
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through an IInvoicesUpAuthorizer
        /// reference; it adds nothing beyond the base AuthorizeAsync.
        /// </summary>
        Task<WorkflowStatus> IInvoicesUpAuthorizer.AuthorizeAsync()
        {
            return base.AuthorizeAsync();
        }
    }
}
