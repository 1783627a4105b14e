/*
 * Pairs unlinked entities asynchronously and returns a workflow result that carries the pairs as
 * an array.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Integration.Controllers
{
    public interface IPairEntitiesController<T> where T : IUnlinkedEntity
    {
        Task<WorkflowResult<T[]>> PairEntitiesAsync();
    }
}
