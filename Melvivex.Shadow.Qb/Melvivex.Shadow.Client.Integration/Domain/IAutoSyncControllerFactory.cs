/*
 * Creates workflow controllers. The covariant T lets a factory of a derived controller be used
 * where a base one is expected.
 */
using Melvivex.Shadow.Client.Integration.Workflow;
using IController = Melvivex.Shadow.Client.Integration.Workflow.IWorkflowController;

namespace Melvivex.Shadow.Client.Integration.Domain
{
    public interface IAutoSyncControllerFactory<out T> where T: IController
    {
        T Make();
    }
}
