/*
 * Runs the general settings workflow as a loop around a landing screen. The renderer is set up and
 * titled once, before the loop. Each pass builds a landing view model, publishes it, and passes
 * the user's choice to one of three sub-controllers: date ranges, entity filter or auto-sync
 * settings. When a sub-controller returns, the landing screen is shown again. The method returns
 * only when publishing the landing screen yields a status other than Completed. That status is
 * handed to the caller.
 */
namespace Melvivex.Shadow.Client.GeneralSettings.Controllers
{
    using System.Threading.Tasks;
    using Common.ViewModels;
    using DateRangeSelection;
    using Integration.ViewModels;
    using Integration.Workflow;
    using log4net;
    using ViewModels;
    using AutoSyncSelection;
    using Melvivex.Shadow.Client.FilterEntities.Controllers;
    using Melvivex.Shadow.Client.GeneralSettings.Properties;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    public class GeneralSettingsController : IWorkflowController
    {
        private readonly IWorkflowRenderer _workflowRenderer;
        private readonly ISelectDateRangesController _selectDateRangesController;
        private readonly IFilterController _filterController;
        private readonly ISettingsLandingViewModelFactory _settingsLandingViewModelFactory;
        private readonly ISelectAutoSyncSettingsController _selectAutoSyncSettingsController;
        private readonly ILog _log;

        public GeneralSettingsController(
            ILogManager logManager,
            IWorkflowRenderer workflowRenderer,
            ISelectDateRangesController selectDateRangesController,
            IFilterController filterController,
            ISettingsLandingViewModelFactory settingsLandingViewModelFactory,
            ISelectAutoSyncSettingsController selectAutoSyncSettingsController)
        {
            // Only logManager is checked, because this constructor calls it to get the logger.
            logManager.RequireNotNull(nameof(logManager));
            _workflowRenderer = workflowRenderer;
            _selectDateRangesController = selectDateRangesController;
            _filterController = filterController;
            _settingsLandingViewModelFactory = settingsLandingViewModelFactory;
            _selectAutoSyncSettingsController = selectAutoSyncSettingsController;
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> RunAsync()
        {
            _log.Info("RunAsync()");
            _workflowRenderer.Initialize();
            _workflowRenderer.HeaderTitle = Resources.WorkflowHeader;

            while (true)
            {
                // A fresh landing view model is built on every pass, including after a
                // sub-controller returns or after a None result.
                var viewModel = _settingsLandingViewModelFactory.MakeSettingsLandingViewModel();
                var workflowResult = await _workflowRenderer.PublishViewAsync<SettingsWorkflowType>(viewModel);
                // Only a non-Completed status from the landing screen ends the method. A Completed
                // result is always dispatched on its value.
                if (workflowResult.Status != WorkflowStatus.Completed)
                {
                    return workflowResult.Status;
                }

                // Completed with None, such as from the landing model's cancel path, goes back to
                // the landing screen.
                switch (workflowResult.Result)
                {
                    case SettingsWorkflowType.None:
                        // none selected, go back to general settings screen
                        continue;
                    case SettingsWorkflowType.DateRangeSelection:
                        // The sub-controllers' returned statuses are discarded. Whatever they
                        // return, control falls out of the switch and the loop shows the landing
                        // screen again.
                        await _selectDateRangesController.RunAsync();
                        break;
                    case SettingsWorkflowType.FilterEntities:
                        await _filterController.RunAsync();
                        break;
                    case SettingsWorkflowType.AutoSyncSettings:
                        await _selectAutoSyncSettingsController.RunAsync();
                        break;
                    default:
                        // Any enum value not handled above throws, which ends RunAsync with an
                        // exception instead of a status.
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }
    }
}
