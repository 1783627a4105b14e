/*
 * Runs one workflow asynchronously and reports its final status.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;

namespace Melvivex.Shadow.Client.Integration.Workflow
{
    public interface IWorkflowController
    {
        Task<WorkflowStatus> RunAsync();
    }
}
