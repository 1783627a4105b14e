/*
 * Base for a view model that fronts one sync activity. It exposes the activity's name and title,
 * plus a StartActivity command that runs the activity asynchronously. It also listens on the
 * messenger for the begin and end of a sync and switches ActivityModulesEnabled off and on, so
 * bound controls can be disabled during a sync. Subclasses supply only the ActivityType.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Enums;
using Melvivex.Shadow.Client.Common.Messages;
using Melvivex.Shadow.Client.Integration.Activities;
using Melvivex.Shadow.Client.Integration.Workflow;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public abstract class ActivityViewModel : ObservableObject
    {
        private readonly ISyncActivity _syncActivity;
        private bool _activityModulesEnabled;

        protected ActivityViewModel(IMessenger messengerInstance, ISyncActivity activity)
        {
            messengerInstance.RequireNotNull("messengerInstance");
            activity.RequireNotNull("activity");

            // Starts enabled because no begin-sync message has been received yet.
            _activityModulesEnabled = true;

            _syncActivity = activity;
            
            // Messages that cause the application to ignore clicks so that the user can't change the sync settings while a sync is running
            messengerInstance.Register(this, (BeginSyncActivityMessage x) => ActivityModulesEnabled = false);
            messengerInstance.Register(this, (EndSyncActivityMessage x) => ActivityModulesEnabled = true);
            
            // RelayCommand takes an Action, so this async lambda runs as async void and the caller
            // cannot observe its exceptions. A WorkflowCancellationException is swallowed so a
            // cancelled workflow ends quietly, while any other exception still escapes.
            StartActivity = new RelayCommand(async () =>
            {
                try
                {
                    await OnStartActivityAsync();
                }
                catch (WorkflowCancellationException)
                {
                }
            });
        }

        public abstract ActivityType ActivityType { get; }
        public string Name => _syncActivity.Name;
        public string Title => _syncActivity.Title;

        public ICommand StartActivity { get; }
        
        public bool ActivityModulesEnabled
        {
            get { return _activityModulesEnabled; }
            set
            {
                // Notification is raised only on a real change, so repeated begin or end messages
                // cause no extra UI updates.
                if (_activityModulesEnabled != value)
                {
                    _activityModulesEnabled = value;
                    RaisePropertyChanged(() => ActivityModulesEnabled);
                }
            }
        }

        public async Task OnStartActivityAsync()
        {
            await _syncActivity.ExecuteAsync();
        }
    }
}
