/*
 * Satisfies the async view-model contract for an auto-sync result with members that return null:
 * CompleteCommand gives no command and TaskCompletionSource gives no completion source.
 */
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;

namespace Melvivex.Shadow.Client.Integration.Bus
{
    public class AutoSyncCompleted : IAsyncViewModel<AutoSyncResultViewModel>
    {
        public System.Windows.Input.ICommand CompleteCommand
        {
            get { return null;}
        }

        public System.Threading.Tasks.TaskCompletionSource<WorkflowResult<AutoSyncResultViewModel>>
            TaskCompletionSource
        {
            get { return null; }
        }
    }
}
