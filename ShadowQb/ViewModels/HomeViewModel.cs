/*
 * Backs the home screen by exposing auto-sync and advanced-mode settings, resource text, a command
 * that runs auto sync on demand, and the current responsibilities. Begin and end responsibility
 * messages from the messenger toggle ResponsibilityInProgress, whose change notifications update
 * bound views. The messenger is not stored; it is used only for these two registrations.
 */
using System;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Domain;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Messages;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.ViewModels
{
    public class HomeViewModel : ObservableObject
    {
        private readonly AutoSyncWorkflowInvoker _autoSyncWorkflowInvoker;
        private readonly IAutoSyncSettings _autoSyncSettings;
        private readonly IResponsibilitySettings _responsibilitySettings;
        private ResponsibilityBase[] _responsibilities;
        private bool _responsibilityInProgress;

        public HomeViewModel(IMessenger messenger, AutoSyncWorkflowInvoker autoSyncWorkflowInvoker, IAutoSyncSettings autoSyncSettings, IResponsibilitySettings responsibilitySettings)
        {
            messenger.RequireNotNull("messenger");

            _autoSyncWorkflowInvoker = autoSyncWorkflowInvoker;
            _autoSyncSettings = autoSyncSettings;
            _responsibilitySettings = responsibilitySettings;

            // Each begin message sets the flag to true; a repeated begin while the flag is already
            // true raises no notification, because the setter skips equal values.
            messenger.Register<BeginResponsibilityMessage>(
                this,
                x =>
                {
                    OnBeginResponsibility();
                }
            );

            messenger.Register<EndResponsibilityMessage>(
                this,
                x =>
                {
                    OnEndResponsibility();
                }
            );
        }

        /// <summary>
        /// False when the settings list is null, empty, or has no enabled entry; true as soon as
        /// any entry is enabled.
        /// </summary>
        public bool HasUserEnabledAutoSync => _autoSyncSettings.GetAutoSyncSettings()?.Any(x => x.IsEnabled) ?? false;
        public bool AdvancedModeEnabled => _responsibilitySettings.AdvancedModeEnabled;

        /// <summary>
        /// Each read builds a new command; running it awaits the invoker's TimerElapsedAsync
        /// directly, without waiting for any timer.
        /// </summary>
        public ICommand RunAutoSyncCommand =>
            new RelayCommand(
                async () => await _autoSyncWorkflowInvoker.TimerElapsedAsync()
            );

        public string RunAutoSyncCopy => Properties.Resources.RunAutoSyncCopy;
        public string AutoSyncIconTooltip => Properties.Resources.StartAutoSyncTooltip;

        public ResponsibilityBase[] Responsibilities
        {
            get { return _responsibilities; }
            set
            {
                // Compared by reference, so assigning the same array again raises no notification
                // even if its items have changed.
                if (_responsibilities != value)
                {
                    _responsibilities = value;
                    RaisePropertyChanged(() => Responsibilities);
                }
            }
        }
        public bool ResponsibilityInProgress
        {
            get { return _responsibilityInProgress; }
            set
            {
                if (_responsibilityInProgress != value)
                {
                    _responsibilityInProgress = value;
                    RaisePropertyChanged(() => ResponsibilityInProgress);
                }
            }
        }

        public string CallToAction => Properties.Resources.HomeViewCallToAction;
        public string Explanation => Properties.Resources.HomeViewExplanation;

        private void OnBeginResponsibility()
        {
            ResponsibilityInProgress = true;
        }

        private void OnEndResponsibility()
        {
            ResponsibilityInProgress = false;
        }
    }
}
