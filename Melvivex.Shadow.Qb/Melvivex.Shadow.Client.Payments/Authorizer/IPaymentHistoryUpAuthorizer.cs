/*
 * Declares a parameterless asynchronous authorization check for the payment history up flow that
 * returns a WorkflowStatus.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;

namespace Melvivex.Shadow.Client.Payments.Authorizer
{
    public interface IPaymentHistoryUpAuthorizer
    {
        Task<WorkflowStatus> AuthorizeAsync();
    }
}
