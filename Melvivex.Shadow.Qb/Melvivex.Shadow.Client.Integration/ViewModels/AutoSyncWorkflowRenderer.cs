/*
 * Wraps another workflow renderer for unattended auto sync. Every member passes through to the
 * inner renderer except the two view-publishing methods, which throw AutoSyncCancellationException
 * instead of showing a view. A step that needs user input therefore aborts the auto sync rather
 * than waiting for an answer, while loading views, the header title and the sign-in view still
 * reach the inner renderer.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public class AutoSyncWorkflowRenderer : IWorkflowRenderer
    {
        private readonly IWorkflowRenderer _workflowRenderer;

        public AutoSyncWorkflowRenderer(IWorkflowRenderer workflowRenderer)
        {
            _workflowRenderer = workflowRenderer;
        }

        public void Initialize()
        {
            _workflowRenderer.Initialize();
        }

        public void InitializeWithoutTimestamp()
        {
            _workflowRenderer.InitializeWithoutTimestamp();
        }

        public Task<WorkflowResult<TResult>> PublishViewAsync<TResult>(IAsyncViewModel<TResult> viewModel)
        {
            // Routes to the no-timestamp variant so both publish paths share the same throw.
            return PublishViewWithoutTimestampAsync(viewModel);
        }

        public Task<WorkflowResult<TResult>> PublishViewWithoutTimestampAsync<TResult>(IAsyncViewModel<TResult> viewModel)
        {
            // The exception is thrown synchronously, not as a faulted task, so it surfaces at the
            // call before any await.
            throw new AutoSyncCancellationException("User input needed");
        }

        public string HeaderTitle
        {
            get { return _workflowRenderer.HeaderTitle; }
            set { _workflowRenderer.HeaderTitle = value; }
        }

        public void PublishLoadingView(CommunicatingSystem system, string message, params object[] args)
        {
            _workflowRenderer.PublishLoadingView(system, message, args);
        }

        public void PublishLoadingViewWithoutTimestamp(CommunicatingSystem system, string message, params object[] args)
        {
            _workflowRenderer.PublishLoadingViewWithoutTimestamp(system, message, args);
        }

        public void PublishSignInView(GalaSoft.MvvmLight.ObservableObject viewModel)
        {
            _workflowRenderer.PublishSignInView(viewModel);
        }

        public void Deactivate()
        {
            _workflowRenderer.Deactivate();
        }
    }
}
