/*
 * Contract for a step that runs asynchronously and reports its outcome as a WorkflowStatus.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;

namespace Melvivex.Shadow.Client.GeneralSettings.AutoSyncSelection
{
    public interface ISelectAutoSyncSettingsController
    {
        Task<WorkflowStatus> RunAsync();
    }
}
