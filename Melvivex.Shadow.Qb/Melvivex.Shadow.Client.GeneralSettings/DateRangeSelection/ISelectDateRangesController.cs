/*
 * Runs its step asynchronously and ends with a WorkflowStatus telling how it finished.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;

namespace Melvivex.Shadow.Client.GeneralSettings.DateRangeSelection
{
    public interface ISelectDateRangesController
    {
        Task<WorkflowStatus> RunAsync();
    }
}
