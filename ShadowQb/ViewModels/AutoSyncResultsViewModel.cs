/*
 * Wraps a set of auto-sync results for display and signals completion through a task source.
 * Constructing it sends a begin-sync message for auto sync. Running the complete command sends the
 * matching end message and completes the task with a Completed status, at most once. The helpdesk
 * link is shown only when some result reports failed records.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Enums;
using Melvivex.Shadow.Client.Common.Messages;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core;

namespace Melvivex.Shadow.ViewModels
{
    public class AutoSyncResultsViewModel : IAutoSyncResultsViewModel, IAsyncViewModel<EmptyWorkflowResult>
    {
        private readonly IMessenger _messenger;

        public AutoSyncResultsViewModel(List<AutoSyncResultViewModel> results, IMessenger messenger)
        {
            messenger.RequireNotNull("messenger");
            _messenger = messenger;

            // Sent from the constructor, so every instance announces the start of an auto-sync
            // activity; the end message follows only when CompleteCommand runs.
            _messenger.Send(new BeginSyncActivityMessage(ActivityType.AutoSync));

            TaskCompletionSource = new TaskCompletionSource<WorkflowResult<EmptyWorkflowResult>>();

            Results = new ObservableCollection<AutoSyncResultViewModel>(results);
        }

        public ObservableCollection<AutoSyncResultViewModel> Results { get; }
        /// <summary>
        /// Each read of this property builds a new command; running it again after the task
        /// source has completed does nothing.
        /// </summary>
        public ICommand CompleteCommand
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        // Guards against a second run, since SetResult throws on a task that is
                        // already completed and the end message would otherwise be sent twice.
                        if (TaskCompletionSource.Task.IsCompleted)
                            return;

                        _messenger.Send(new EndSyncActivityMessage());

                        TaskCompletionSource.SetResult(new WorkflowResult<EmptyWorkflowResult>(WorkflowStatus.Completed, new EmptyWorkflowResult()));
                    }
                );
            }
        }

        public TaskCompletionSource<WorkflowResult<EmptyWorkflowResult>> TaskCompletionSource { get; }

        public string HelpdeskLinkText { get { return Properties.Resources.HowToFixFailedRecordsLinkText; } }
        public Visibility HelpdeskLinkVisibility { get {
                // Collapsed when Results is empty or no item has failed records; visible as soon
                // as one item does.
                return (Results?.Any(x => x.HasFailedRecords) ?? false)
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            } }
        public string HelpdeskLinkUrl { get { return "https://support.example/hc/en-us/articles/115002144468-QuickBooks-Desktop-Auto-Sync-Error-Messages"; } }
    }
}
