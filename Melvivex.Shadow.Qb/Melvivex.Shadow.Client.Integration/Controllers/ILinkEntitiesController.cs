/*
 * Links a source set of entities to a destination set asynchronously and reports the workflow's
 * final status.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Integration.Controllers
{
    public interface ILinkEntitiesController<T>
    {
        Task<WorkflowStatus> LinkEntitiesAsync(IEnumerable<T> source, IEnumerable<T> destination);
    }
}
