/*
 * Loads every entity of one trading-partner type, marks the ones already excluded from sync, and
 * shows them in a selection view. If the user completes the view, the entities still marked are
 * sent to the persister; a cancel leaves stored exclusions untouched.
 */
using System.Linq;
using System.Threading.Tasks;
using log4net;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.FilterEntities.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.FilterEntities.Controllers
{
    public class FilterEntitiesController<T> where T : TradingPartner
    {
        private readonly IPackageEntitiesProvider<T> _entitiesProvider;
        private readonly IEntityExclusionProvider _entityExclusionProvider;
        private readonly IWorkflowRenderer _renderer;
        private readonly IEntityExclusionPersister _entityExclusionPersister;
        private readonly IFilterSelectionViewModelFactory<T> _filterSelectionViewModelFactory;


        public FilterEntitiesController(IPackageEntitiesProvider<T> entitiesProvider, IEntityExclusionProvider entityExclusionProvider, IWorkflowRenderer renderer, IEntityExclusionPersister entityExclusionPersister, IFilterSelectionViewModelFactory<T> filterSelectionViewModelFactory)
        {
            _entitiesProvider = entitiesProvider;
            _entityExclusionProvider = entityExclusionProvider;
            _renderer = renderer;
            _entityExclusionPersister = entityExclusionPersister;
            _filterSelectionViewModelFactory = filterSelectionViewModelFactory;
        }

        public async Task<WorkflowStatus> FilterEntitiesAsync()
        {
            // Entities and excluded IDs are read fresh on every run.
            var entities = _entitiesProvider.GetEntities();

            var excludedEntities = _entityExclusionProvider.GetExcludedEntities();

            foreach(var entity in entities)
            {
                // An entity is flagged when its ClientReferenceId matches an excluded ID; for
                // example, excluded {"A","C"} with entities A and B flags A only.
                entity.IsSyncExcluded = excludedEntities.Any(x => x == entity.ClientReferenceId);
            }           

            // The flags are set before the view model is built, so the view opens showing the
            // current exclusions.
            var filterSelectionViewModel = _filterSelectionViewModelFactory.MakeFilterSelectionViewModel(entities.ToArray());

            var result = await _renderer.PublishViewAsync(filterSelectionViewModel);
            if (result.Status == WorkflowStatus.Complete)
            {
                // Only entities still flagged after editing are passed on; unflagged ones are not
                // included in the call.
                _entityExclusionPersister.ExcludeTradingPartners(result.Result.Where(x => x.IsSyncExcluded).ToArray());
                return WorkflowStatus.Complete;
            }
            // A cancel or other non-complete status skips persisting.
            return result.Status;
        }
    }
}
