using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;

namespace Melvivex.Shadow.Client.FilterEntities.Controllers
{
    /// <summary>
    /// Async contract; the returned task completes only when the filter workflow terminates,
    /// carrying the cause.
    /// </summary>
    public interface IFilterController
    {
        /// <summary>
        /// Shows filter selection user interface.
        /// </summary>
        /// <returns>a status object defining what caused termination of the
        /// workflow.</returns>
        Task<WorkflowStatus> RunAsync();
    }
}
