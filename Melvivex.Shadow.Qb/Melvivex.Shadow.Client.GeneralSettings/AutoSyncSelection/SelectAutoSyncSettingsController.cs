/*
 * Shows the auto-sync settings screen as one workflow step and reports how that step ended. The
 * constructor only stores the injected services. Each RunAsync call builds a new selection view
 * model from them, hands it to the workflow renderer, awaits the published view and returns just
 * its status.
 */
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.GeneralSettings.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.GeneralSettings.AutoSyncSelection
{
    public class SelectAutoSyncSettingsController : ISelectAutoSyncSettingsController
    {
        #region Fields

        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly IAutoSyncSettings _autoSyncSettings;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IMessenger _messenger;

        #endregion

        #region Constructor

        public SelectAutoSyncSettingsController(IWorkflowManager workflowManager, ILogManager logManager,
            IAutoSyncSettings autoSyncSettings, IWorkflowRenderer workflowRenderer, IMessenger messenger)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
            _autoSyncSettings = autoSyncSettings;
            _workflowRenderer = workflowRenderer;
            _messenger = messenger;
        }

        #endregion

        public async Task<WorkflowStatus> RunAsync()
        {
            // A new view model is created on every call, but the settings object it receives is
            // the same injected instance each time.
            var autoSyncSettingsVm = new AutoSyncSelectionViewModel(_messenger, _workflowManager, _logManager, _autoSyncSettings);
            var result = await _workflowRenderer.PublishViewAsync(autoSyncSettingsVm);
            // Any other data in the renderer's result is dropped, so callers see only the
            // WorkflowStatus.
            return result.Status;
        }
    }
}
