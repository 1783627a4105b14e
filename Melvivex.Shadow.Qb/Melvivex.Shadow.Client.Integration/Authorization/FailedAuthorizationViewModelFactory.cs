/*
 * Builds failed-authorization view models, handing each one the workflow and log managers captured
 * at construction together with the sync action and missing permissions given per call.
 */
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.Authorization
{
    /// <summary>
    /// Passes the shared workflow and log managers into every failed-authorization view model it
    /// creates.
    /// </summary>
    public class FailedAuthorizationViewModelFactory : IFailedAuthorizationViewModelFactory
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;

        /// <summary>
        /// Neither manager is null-checked here, so a null is passed on unchanged to every view
        /// model built.
        /// </summary>
        public FailedAuthorizationViewModelFactory(IWorkflowManager workflowManager, ILogManager logManager)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
        }

        public FailedAuthorizationViewModel MakeViewModel(string syncAction, string[] missingPermissions)
        {
            // Nothing is cached, so each call returns a new instance.
            return new FailedAuthorizationViewModel(_workflowManager, _logManager, syncAction, missingPermissions);
        }
    }
}
