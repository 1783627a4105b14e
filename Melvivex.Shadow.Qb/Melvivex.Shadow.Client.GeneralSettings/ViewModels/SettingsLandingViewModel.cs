/*
 * Backs the settings landing screen and produces a SettingsWorkflowType as its workflow result.
 * The date range, filter and auto-sync commands store their choice in _settingsWorkFlowType and
 * then run CompleteCommand, so OnComplete hands that choice back. Cancelling yields None. The
 * remaining commands act in place without completing the view: they open application data folders,
 * send a change-file message, or toggle advanced mode and request a restart. Every command
 * property builds a new RelayCommand on each read.
 */
namespace Melvivex.Shadow.Client.GeneralSettings.ViewModels
{
    using System;
    using System.Diagnostics;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using Common.Messages;
    using Integration.Bus;
    using Integration.ViewModels;
    using Integration.Workflow;
    using RalveVio.Core.Log;
    using Melvivex.Shadow.ViewModels;
    using Melvivex.Shadow.Core.Messaging;
    using Melvivex.Shadow.Domain;

    public class SettingsLandingViewModel : AsyncViewModel<SettingsWorkflowType>
    {
        private readonly IMessenger _messenger;
        private readonly IResponsibilitySettings _responsibilitySettings;
        private readonly VersionNumberViewModel _versionNumberViewModel;
        /// <summary>
        /// Written by the navigation handlers just before CompleteCommand runs and read only by
        /// OnComplete. It must be set first, or OnComplete would return the previous value.
        /// </summary>
        private SettingsWorkflowType _settingsWorkFlowType;

        public SettingsLandingViewModel(
            IWorkflowManager workflowManager,
            ILogManager logManager,
            IMessenger messenger,
            IResponsibilitySettings responsibilitySettings)
            : base(workflowManager, logManager)
        {
            _messenger = messenger;
            _responsibilitySettings = responsibilitySettings;
            _versionNumberViewModel = new VersionNumberViewModel();
        }

        /// <summary>
        /// A new RelayCommand is returned on every get; none of these commands supplies a
        /// can-execute check.
        /// </summary>
        public ICommand SelectDateRangeSelection
        {
            get { return new RelayCommand(OnSelectDateRangeSelection); }
        }

        public ICommand SelectFilterEntities
        {
            get { return new RelayCommand(OnSelectFilterEntities); }
        }

        public ICommand OpenLogLocationCommand
        {
            get { return new RelayCommand(() => OnOpenLogFileLocation()); }
        }

        public ICommand OpenHistoryLocationCommand
        {
            get { return new RelayCommand(() => OnOpenSyncHistory()); }
        }

        public ICommand ChangeFileCommand
        {
            get { return new RelayCommand(OnChangeFile); }
        }

        public ICommand AutoSyncSettingsCommand
        {
            get { return new RelayCommand(OnSelectAutoSyncSettings); }
        }

        public ICommand ToggleAdvancedModeCommand
        {
            get { return new RelayCommand(OnToggleAdvancedMode); }
        }

        public string VersionNumber
        {
            get { return _versionNumberViewModel.VersionNumber; }
        }
        /// <summary>
        /// Always true, so CompleteCommand is never blocked by this view model.
        /// </summary>
        protected override bool CanComplete()
        {
            return true;
        }

        protected override SettingsWorkflowType OnComplete()
        {
            return _settingsWorkFlowType;
        }

        protected override SettingsWorkflowType OnCancel()
        {
            return SettingsWorkflowType.None;
        }

        private void OnSelectDateRangeSelection()
        {
            _settingsWorkFlowType = SettingsWorkflowType.DateRangeSelection;
            CompleteCommand.Execute(null);
        }

        private void OnSelectFilterEntities()
        {
            _settingsWorkFlowType = SettingsWorkflowType.FilterEntities;
            CompleteCommand.Execute(null);
        }

        private static void OnOpenSyncHistory()
        {
            OpenSyncAgentFolder("history");
        }

        private static void OnOpenLogFileLocation()
        {
            OpenSyncAgentFolder("logs");
        }

        /// <summary>
        /// Both the alert and the telemetry read AdvancedModeNextSetting before the flag is
        /// flipped, so they describe the change about to happen. For example, with advanced mode
        /// off the next setting is "Enable" and the telemetry name becomes
        /// "QBDAdvancedModeEnabled"; with it on, "QBDAdvancedModeDisabled".
        /// </summary>
        private async void OnToggleAdvancedMode()
        {
            await NotificationManager.AlertAsync(AdvancedModeToggledText);
            _messenger.Send(new SingleValueTelemetryMessage
            {
                ContextId = TelemetryContextProvider.ContextId,
                Session = TelemetryContextProvider.TelemetrySession,
                Name = string.Format("QBDAdvancedMode{0}d", AdvancedModeNextSetting)
            });
            _responsibilitySettings.AdvancedModeEnabled = !_responsibilitySettings.AdvancedModeEnabled;
            // The new value is saved before the restart request is sent.
            _responsibilitySettings.Save();
            _messenger.Send(new RequestRestartMessage());
        }

        /// <summary>
        /// Label text for the toggle, built by formatting the resource with the current next
        /// action, "Enable" or "Disable".
        /// </summary>
        public string AdvancedModeCommandCopy
        {
            get { return string.Format(Properties.Resources.ToggleAdvancedModeCopy, AdvancedModeNextSetting); }
        }

        /// <summary>
        /// The action a toggle would take, the opposite of the current state: "Disable" when
        /// advanced mode is on, "Enable" when it is off.
        /// </summary>
        private string AdvancedModeNextSetting
        {
            get
            {
                return _responsibilitySettings.AdvancedModeEnabled
                    ? "Disable"
                    : "Enable";
            }
        }
        private string AdvancedModeToggledText
        {
            get
            {
                return string.Format(Properties.Resources.AdvancedModeToggledNotification, AdvancedModeNextSetting);
            }
        }

        /// <summary>
        /// Builds the path as ApplicationData\melvivex\&lt;folder&gt;, for example
        /// C:\Users\x\AppData\Roaming\melvivex\logs. Process.Start hands the path to the shell,
        /// which opens the folder.
        /// </summary>
        private static void OpenSyncAgentFolder(string folder)
        {
            var applicationDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            Process.Start(string.Format("{0}\\melvivex\\{1}", applicationDataFolder, folder));
        }

        private void OnSelectAutoSyncSettings()
        {
            _settingsWorkFlowType = SettingsWorkflowType.AutoSyncSettings;
            CompleteCommand.Execute(null);
        }

        /// <summary>
        /// Only sends the message. The view is not completed, so the workflow result is unaffected.
        /// </summary>
        private void OnChangeFile()
        {
            _messenger.Send(new RequestChangeFileMessage());
        }
    }
}
