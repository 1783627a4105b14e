/*
 * Overrides the base Authorizer's permission list and sync action, then wraps its AuthorizeAsync
 * so the caller's continuation runs only when authorization reports Completed; any other status is
 * returned unchanged.
 */
using System;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Authorization;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;

namespace Melvivex.Shadow.Client.Bills.Authorizers
{
    public class BillsUpAuthorizer : Authorizer, IBillsUpAuthorizer
    {
        public BillsUpAuthorizer
        (
            IPermissionValidator permissionValidator,
            IWorkflowRenderer renderer,
            IFailedAuthorizationViewModelFactory failedAuthViewModelFactory
        )
            : base(permissionValidator, renderer, failedAuthViewModelFactory) { }

        /// <summary>
        /// Each read builds a new array, so no caller can alter a shared list.
        /// </summary>
        protected override string[] RequiredPermissions
        {
            get { return new[] { "ApproveBills", "ModifyBills", "ManageContacts" }; }
        }

        protected override string SyncAction { get { return Properties.Resources.BillsUpAuthSyncAction; } }

        /// <summary>
        /// Declared with new, so it hides the base method: callers holding an Authorizer reference
        /// bypass this wrapper.
        /// </summary>
        public new async Task<WorkflowStatus> AuthorizeAsync(Func<Task<WorkflowStatus>> continuationAsync)
        {
            var authorizationStatus = await base.AuthorizeAsync();

            return authorizationStatus == WorkflowStatus.Completed
                ? await continuationAsync()
                : authorizationStatus;
        }
    }
}
