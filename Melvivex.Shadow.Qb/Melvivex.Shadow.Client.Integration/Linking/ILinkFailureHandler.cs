/*
 * Takes the results of adding entities, asynchronously logs and displays the links that failed,
 * and returns an empty workflow result.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Integration.Linking
{
    public interface ILinkFailureHandler
    {
        Task<EmptyWorkflowResult> LogAndDisplayFailedLinksAsync(IUnlinkedEntity[] addResults);
    }
}
