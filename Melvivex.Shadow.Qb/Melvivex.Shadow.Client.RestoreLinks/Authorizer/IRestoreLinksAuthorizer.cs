/*
 * Declares one asynchronous AuthorizeAsync call whose task completes with a WorkflowStatus.
 */
namespace Melvivex.Shadow.Client.RestoreLinks.Authorizer
{
    using System.Threading.Tasks;

    using Melvivex.Shadow.Client.Common.ViewModels;

    public interface IRestoreLinksAuthorizer
    {
        Task<WorkflowStatus> AuthorizeAsync();
    }
}
