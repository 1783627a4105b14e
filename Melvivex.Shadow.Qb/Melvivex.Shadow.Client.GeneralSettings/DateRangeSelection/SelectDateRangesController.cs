/*
 * Shows the date range selection screen once per call and reports how that screen ended. A new
 * DateRangeSelectionViewModel is built from the stored workflow manager, log manager and date
 * range settings. It is published through the renderer with an empty result type, so only the
 * returned status carries information back to GeneralSettingsController, which does not use it.
 */
namespace Melvivex.Shadow.Client.GeneralSettings.DateRangeSelection
{
    using System.Threading.Tasks;
    using Common.ViewModels;
    using Integration.ViewModels;
    using Integration.Workflow;
    using log4net;
    using ViewModels;
    using Melvivex.Shadow.Domain.Sync;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    public class SelectDateRangesController : ISelectDateRangesController
    {
        private readonly ILogManager _logManager;
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly IWorkflowManager _workflowManager;
        private readonly IDateRangeSettings _dateRangeSettings;
        private readonly ILog _log;

        public SelectDateRangesController(
            ILogManager logManager,
            IWorkflowRenderer workflowRenderer,
            IWorkflowManager workflowManager,
            IDateRangeSettings dateRangeSettings)
        {
            logManager.RequireNotNull(nameof(logManager));
            // The log manager is kept, not just used for the logger, because each
            // DateRangeSelectionViewModel built in RunAsync needs it.
            _logManager = logManager;
            _workflowRenderer = workflowRenderer;
            _workflowManager = workflowManager;
            _dateRangeSettings = dateRangeSettings;

            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> RunAsync()
        {
            _log.Info("RunAsync()");
            // A new view model per call means each visit to the screen starts from whatever
            // _dateRangeSettings holds at that moment.
            var dateRangeSelection = new DateRangeSelectionViewModel(_workflowManager, _logManager, _dateRangeSettings);
            var status = await _workflowRenderer.PublishViewAsync<EmptyWorkflowResult>(dateRangeSelection);
            return status.Status;
        }
    }
}
