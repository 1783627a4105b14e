/*
 * Gates the bills-down workflow behind an authorization check. The class supplies its permission
 * names and a resource-based sync action to the inherited Authorizer. Its AuthorizeAsync overload
 * first runs the inherited parameterless authorization, then passes control to the caller's
 * continuation.
 */
using System;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Bills.Properties;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Authorization;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Vp.Services;

namespace Melvivex.Shadow.Client.Bills.Authorizers
{
    public class BillsDownAuthorizer : Authorizer, IBillsDownAuthorizer
    {
        public BillsDownAuthorizer(IPermissionValidator permissionValidator, IFailedAuthorizationViewModelFactory failedAuthViewModelFactory, IWorkflowRenderer workflowRenderer)
            : base(permissionValidator, workflowRenderer, failedAuthViewModelFactory)
        {
        }

        protected override string[] RequiredPermissions
        {
            get
            {
                return new[] {"ApproveBills", "ModifyBills", "ManageContacts"};
            }
        }

        protected override string SyncAction
        {
            get { return Resources.BillsDownAuthSyncAction; }
        }

        /// <summary>
        /// The continuation runs only when authorization returns Success; any other status is
        /// returned unchanged and the continuation never starts, so the result is either the failed
        /// authorization status or the continuation's own status.
        /// </summary>
        public async Task<WorkflowStatus> AuthorizeAsync(Func<Task<WorkflowStatus>> continuationAsync)
        {
            var authResult = await AuthorizeAsync();

            if (authResult == WorkflowStatus.Success)
                return await continuationAsync();
            return authResult;
        }
    }

    public interface IBillsDownAuthorizer
    {
        Task<WorkflowStatus> AuthorizeAsync(Func<Task<WorkflowStatus>> continuationAsync);
    }
}
