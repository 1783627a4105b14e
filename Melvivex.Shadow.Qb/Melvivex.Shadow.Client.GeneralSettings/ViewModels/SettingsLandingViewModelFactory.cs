/*
 * Builds a new SettingsLandingViewModel on each call from the four dependencies given to the
 * constructor. GeneralSettingsController calls it on every pass of its loop, so each landing
 * screen starts without a stored choice while sharing one workflow manager, log manager, messenger
 * and responsibility settings instance.
 */
namespace Melvivex.Shadow.Client.GeneralSettings.ViewModels
{
    using GalaSoft.MvvmLight.Messaging;
    using Integration.Workflow;
    using RalveVio.Core.Log;
    using Melvivex.Shadow.Domain;

    public class SettingsLandingViewModelFactory : ISettingsLandingViewModelFactory
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly IMessenger _messenger;
        private readonly IResponsibilitySettings _responsibilitySettings;

        public SettingsLandingViewModelFactory(
            IWorkflowManager workflowManager,
            ILogManager logManager,
            IMessenger messenger,
            IResponsibilitySettings responsibilitySettings)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
            _messenger = messenger;
            _responsibilitySettings = responsibilitySettings;
        }

        public SettingsLandingViewModel MakeSettingsLandingViewModel()
        {
            return new SettingsLandingViewModel(_workflowManager, _logManager, _messenger, _responsibilitySettings);
        }
    }
}
