using System.Threading.Tasks;
using System.Windows.Input;

namespace Melvivex.Shadow.Client.Common.ViewModels
{
    /// <summary>
    /// A view the workflow waits on: its task ends when the user completes or cancels it.
    /// </summary>
    public interface IAsyncViewModel<TResult>
    {
        ICommand CompleteCommand { get; }

        TaskCompletionSource<WorkflowResult<TResult>> TaskCompletionSource { get; }
    }
}
