/*
 * Base classes for workflow views whose outcome is delivered through a TaskCompletionSource that
 * callers can await. The Complete command, the Cancel command, or cancellation of the workflow
 * manager's token each set that task's result. Each path builds a WorkflowResult from a status and
 * the value returned by the subclass hook OnComplete or OnCancel. The non-generic class fixes the
 * result type to EmptyWorkflowResult and always allows completion.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using log4net;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    /// <summary>
    /// View models derived from this class will return no results in their task.
    /// </summary>
    public abstract class AsyncViewModel : AsyncViewModel<EmptyWorkflowResult>
    {
        protected AsyncViewModel(IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
        }

        protected override bool CanComplete()
        {
            return true;
        }

        protected override EmptyWorkflowResult OnComplete()
        {
            return new EmptyWorkflowResult();
        }

        protected override EmptyWorkflowResult OnCancel()
        {
            return new EmptyWorkflowResult();
        }
    }


    /// <summary>
    /// Instances of view models of this type are cancelled when the workflow manager's
    /// cancellation token is cancelled, so that other long-running operations can stop
    /// the workflow while the view is shown.
    /// </summary>
    public abstract class AsyncViewModel<TResult> : ObservableObject, IAsyncViewModel<TResult>
    {
        private readonly IWorkflowManager _workflowManager;

        protected AsyncViewModel(IWorkflowManager workflowManager, ILogManager logManager)
        {
            workflowManager.RequireNotNull("workflowManager");
            logManager.RequireNotNull("logManager");

            // The logger is keyed by the runtime type, so entries name the concrete view model
            // rather than this base class.
            Log = logManager.GetLogger(GetType());

            _workflowManager = workflowManager;

            TaskCompletionSource = new TaskCompletionSource<WorkflowResult<TResult>>();

            CompleteCommand = new RelayCommand(
                () =>
                {
                    Log.Info("CompleteCommand executed.");
                    // A result may already have been set by the other command or by the token
                    // callback. SetResult throws InvalidOperationException on a second call, so
                    // this check returns early instead.
                    if (TaskCompletionSource.Task.IsCompleted)
                    {
                        Log.Info("ViewModel TaskCompletion already set.");
                        return;
                    }

                    // OnComplete is called only after the guard, so the subclass hook is not run
                    // once the task already has a result.
                    TaskCompletionSource.SetResult(new WorkflowResult<TResult>(WorkflowStatus.Completed, OnComplete()));
                },
                () => !TaskCompletionSource.Task.IsCompleted && CanComplete());

            CancelCommand = new RelayCommand(
                () =>
                {
                    Log.Info("CancelCommand executed.");
                    if (TaskCompletionSource.Task.IsCompleted)
                    {
                        Log.Info("ViewModel TaskCompletion already set.");
                        return;
                    }

                    // Cancelled status is paired with the OnCancel value, so subclasses can still
                    // hand back data, for example the instance itself, on cancel.
                    TaskCompletionSource.SetResult(new WorkflowResult<TResult>(WorkflowStatus.Cancelled, OnCancel()));
                },
                CanCancel);

            // When the workflow is cancelled elsewhere, the view cancels itself. This bypasses
            // CanCancel, but the completed-task check and TrySetResult still prevent a double result.
            _workflowManager.CancellationToken.Register(() =>
            {
                Log.Info("Workflow cancellation token cancelled.");
                if (!TaskCompletionSource.Task.IsCompleted)
                    TaskCompletionSource.TrySetResult(new WorkflowResult<TResult>(WorkflowStatus.Cancelled, OnCancel()));
            });
        }

        public TaskCompletionSource<WorkflowResult<TResult>> TaskCompletionSource { get; private set; }

        public ICommand CompleteCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        protected ILog Log { get; private set; }

        /// <summary>
        /// Cancel is offered only while no result exists and the workflow manager permits
        /// cancellation. Completion instead depends on the subclass's CanComplete.
        /// </summary>
        private bool CanCancel()
        {
            return !TaskCompletionSource.Task.IsCompleted && _workflowManager.AllowCancellation;
        }
        protected abstract bool CanComplete();
        protected abstract TResult OnComplete();
        protected abstract TResult OnCancel();
    }
}
