/*
 * Adds no members to IWorkflowController; it only gives this controller its own type.
 */
using Melvivex.Shadow.Client.Integration.Workflow;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public interface IBillsDownController : IWorkflowController
    {
    }
}
