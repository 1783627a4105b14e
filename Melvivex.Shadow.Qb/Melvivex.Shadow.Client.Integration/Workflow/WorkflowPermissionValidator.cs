/*
 * Checks whether the session user holds a set of permission names, reading the permissions fresh
 * from the session on every check and logging each call and its result. The async variants run the
 * synchronous checks through the workflow manager's RunAsync.
 */
using System.Linq;
using System.Threading.Tasks;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;
using log4net;

namespace Melvivex.Shadow.Client.Integration.Workflow
{
    public class WorkflowPermissionValidator : IPermissionValidator
    {
        private readonly IVpSession _session;
        private readonly IWorkflowManager _workflowManager;
        private readonly ILog _log;

        public WorkflowPermissionValidator(IVpSession session, ILogManager logManager, IWorkflowManager workflowManager)
        {
            _session = session;
            _workflowManager = workflowManager;
            _session.RequireNotNull("session");
            logManager.RequireNotNull("logManager");

            // The logger is named after the runtime type, so subclasses log under their own name.
            _log = logManager.GetLogger(GetType());
        }

        public async Task<bool> UserIsAuthorizedAsync(string[] requiredPermissions)
        {
            return await _workflowManager.RunAsync(() => UserIsAuthorized(requiredPermissions));
        }

        public bool UserIsAuthorized(params string[] requiredPermissions)
        {
            _log.Info("UserIsAuthorized()");
            var userPermissions = _session.GetUserPermissions();
            // True only if every required name is present; an empty required list yields true.
            var result = requiredPermissions.All(requiredPermission => userPermissions.Contains(requiredPermission));
            _log.Info(string.Format("UserIsAuthorized returns {0}. Required permissions are {1}.", result, string.Join(", ", requiredPermissions)));
            return result;
        }

        public async Task<string[]> GetMissingPermissionsAsync(string[] requiredPermissions)
        {
            return await _workflowManager.RunAsync(() => GetMissingPermissions(requiredPermissions));
        }

        private string[] GetMissingPermissions(string[] requiredPermissions)
        {
            _log.Info("GetMissingPermissions");

            var currentPermissions = _session.GetUserPermissions();

            // Keeps the required names absent from the current permissions, preserving their order
            // and duplicates. Example: required [A, B, B] with current [A] gives [B, B].
            var missingPermissions = 
                requiredPermissions
                .Where(x => currentPermissions.All(cp => cp != x))
                .ToArray();

            _log.Info(string.Format("{0} returns {1}", "GetMissingPermissions", string.Join(", ", missingPermissions)));

            return missingPermissions;
        }
    }
}
