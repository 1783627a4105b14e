/*
 * Declares a parameterless asynchronous authorization check for payment commands that reports its
 * outcome as a WorkflowStatus.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;

namespace Melvivex.Shadow.Client.Payments.Authorizer
{
    public interface IPaymentCommandAuthorizer
    {
        Task<WorkflowStatus> AuthorizeAsync();
    }
}
