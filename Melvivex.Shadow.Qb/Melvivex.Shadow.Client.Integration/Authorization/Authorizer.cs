/*
 * Gates a sync action on the user holding a set of permissions, where the subclass supplies the
 * required permission names and the action label. AuthorizeAsync asks the validator which
 * permissions are missing. While any remain, it publishes a failed-authorization view built by the
 * factory, waits for that view's result, shows a loading view and checks again. The loop ends with
 * Success once nothing is missing, or returns the first non-Success status the view yields.
 */
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Properties;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;

namespace Melvivex.Shadow.Client.Integration.Authorization
{
    public abstract class Authorizer
    {
        private readonly IPermissionValidator _permissionValidator;
        private readonly IWorkflowRenderer _renderer;
        private readonly IFailedAuthorizationViewModelFactory _failedAuthViewModelFactory;
        protected abstract string[] RequiredPermissions { get; }
        protected abstract string SyncAction { get; }

        protected Authorizer(IPermissionValidator permissionValidator, IWorkflowRenderer renderer, IFailedAuthorizationViewModelFactory failedAuthViewModelFactory)
        {
            _permissionValidator = permissionValidator;
            _renderer = renderer;
            _failedAuthViewModelFactory = failedAuthViewModelFactory;
        }

        public async Task<WorkflowStatus> AuthorizeAsync()
        {
            var missingPermissions = await _permissionValidator.GetMissingPermissionsAsync(RequiredPermissions);

            while (missingPermissions.Any())
            {
                var failedAuthVm = _failedAuthViewModelFactory.MakeViewModel(SyncAction, missingPermissions);
                var result = await _renderer.PublishViewAsync<EmptyWorkflowResult>(failedAuthVm);
                // Any status other than Success ends authorization with that status, and the
                // permissions are not re-checked.
                if (result.Status != WorkflowStatus.Success) return result.Status;

                // The loading view covers the wait while permissions are fetched again, since the
                // user may have changed them while the failed view was shown.
                _renderer.PublishLoadingView(CommunicatingSystem.Melvivex, Resources.CheckingPermissionsMessage);
                missingPermissions = await _permissionValidator.GetMissingPermissionsAsync(RequiredPermissions);
            }
            return WorkflowStatus.Success;
        }
    }
}
