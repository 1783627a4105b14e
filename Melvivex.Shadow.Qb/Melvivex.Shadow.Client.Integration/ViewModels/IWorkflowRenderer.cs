/*
 * Renders workflow screens. It publishes views whose awaited result comes back as a workflow
 * result, loading views that name the system being contacted with a message and arguments, and
 * sign-in views. Initialization and each publish call except sign-in have a variant without a
 * timestamp. Deactivate ends rendering.
 */
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Melvivex.Shadow.Client.Common.ViewModels;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public interface IWorkflowRenderer
    {
        void Initialize();
        void InitializeWithoutTimestamp();
        Task<WorkflowResult<TResult>> PublishViewAsync<TResult>(IAsyncViewModel<TResult> viewModel);
        Task<WorkflowResult<TResult>> PublishViewWithoutTimestampAsync<TResult>(IAsyncViewModel<TResult> viewModel);
        string HeaderTitle { get; set; }
        void PublishLoadingView(CommunicatingSystem system, string message, params object[] args);
        void PublishLoadingViewWithoutTimestamp(CommunicatingSystem system, string message, params object[] args);
        void PublishSignInView(ObservableObject viewModel);
        void Deactivate();
    }
}
