using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;

namespace Melvivex.Shadow.Client.Common.Strategy
{
    /// <summary>
    /// Shows the results of a workflow to the user, or handles them without one in an automatic run.
    /// </summary>
    public interface IResultsPresentationStrategy<T>
    {
        Task<WorkflowStatus> PresentResultsAsync(T[] results);
    }
}
