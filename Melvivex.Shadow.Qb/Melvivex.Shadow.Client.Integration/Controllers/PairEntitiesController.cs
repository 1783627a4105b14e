/*
 * Pairs entities of one kind between a source and a destination provider. PairEntitiesAsync loads
 * both sets inside the workflow manager and hands them to the link controller. After linking, it
 * reads each source entity's LinkStatus: it sends those missing from the other application to the
 * add service, and passes failed or not-found links to the failure handler. The result always
 * holds the source entities (empty when there are none), with the link step's status deciding
 * whether it is Success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.Controllers
{
    public class PairEntitiesController<T> : IPairEntitiesController<T> where T : IUnlinkedEntity
    {
        private readonly log4net.ILog _log;
        private readonly IEntitiesProvider<T> _sourceProvider;
        private readonly IEntitiesProvider<T> _destinationProvider;
        private readonly ILinkEntitiesController<T> _linkEntitiesController;
        private readonly IAddEntityService<T> _addEntityService;
        private readonly IWorkflowManager _workflowManager;
        private readonly ILinkFailureHandler _linkFailureHandler;

        public PairEntitiesController(IEntitiesProvider<T> sourceProvider, IEntitiesProvider<T> destinationProvider,
            ILinkEntitiesController<T> linkEntitiesController, IAddEntityService<T> addEntityService,
            IWorkflowManager workflowManager, ILogManager logManager, ILinkFailureHandler linkFailureHandler)
        {
            sourceProvider.RequireNotNull("sourceProvider");
            destinationProvider.RequireNotNull("destinationProvider");
            linkEntitiesController.RequireNotNull("linkEntitiesController");
            addEntityService.RequireNotNull("addEntityService");
            logManager.RequireNotNull("logManager");

            _sourceProvider = sourceProvider;
            _destinationProvider = destinationProvider;
            _linkEntitiesController = linkEntitiesController;
            _addEntityService = addEntityService;
            _workflowManager = workflowManager;
            _linkFailureHandler = linkFailureHandler;
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowResult<T[]>> PairEntitiesAsync()
        {
            this._log.Info("Pairing entities");

            // The compiler does not count assignments made inside the lambda, so these locals need
            // starting values to be read after RunAsync.
            IEnumerable<T> sourceEntities = Enumerable.Empty<T>();
            IEnumerable<T> destinationEntities = Enumerable.Empty<T>();

            await _workflowManager.RunAsync(() =>
            {
                // ToArray materialises each provider's result once, so the later Count, Any and
                // Where calls all see the same entity objects rather than enumerating the provider
                // again.
                sourceEntities = _sourceProvider.GetEntities().ToArray();
                this._log.Info(string.Format("sourceEntities:{0}", sourceEntities.Count()));

                destinationEntities = _destinationProvider.GetEntities();
                destinationEntities = destinationEntities.ToArray();
                this._log.Info(string.Format("destinationEntities:{0}", destinationEntities.Count()));
            });

            // With no source entities there is nothing to link or add, so Success with an empty
            // array is returned even if the destination has entities.
            if (!sourceEntities.Any())
            {
                return new WorkflowResult<T[]>(WorkflowStatus.Success, new T[0]);
            }

            var linkStatus = await _linkEntitiesController.LinkEntitiesAsync(sourceEntities, destinationEntities);

            // Counts sources still NotLinked after linking, using the materialised sourceEntities.
            this._log.Info(string.Format("linkResults:{0}", sourceEntities.Count(x => x.LinkStatus == LinkStatus.NotLinked)));

            // A non-Success link status is returned with the sources as they stand, and the add
            // and failure-handling steps are skipped.
            if (linkStatus != WorkflowStatus.Success)
            {
                return new WorkflowResult<T[]>(linkStatus, sourceEntities.ToArray());
            }

            await _workflowManager.RunAsync(() =>
            {
                // Only sources marked NotFoundInOtherApplication are added; for example, of 10
                // sources with 3 so marked, the add service receives those 3.
                var addSources = sourceEntities.Where(r => r.LinkStatus == LinkStatus.NotFoundInOtherApplication).ToArray();
                _addEntityService.AddEntities(addSources);
                this._log.Info(string.Format("addResults:{0}", addSources.Count()));
            });

            // This runs after the add step, so it sees each entity's LinkStatus as it stands then;
            // Failed and NotFound entries are cast to IUnlinkedEntity for the handler.
            var failedLinkedRecords = sourceEntities.Where(x => x.LinkStatus == LinkStatus.Failed || x.LinkStatus == LinkStatus.NotFound)
                .Select(x => x as IUnlinkedEntity)
                .ToArray();

            // The handler is called only when at least one link failed or was not found.
            if (failedLinkedRecords.Any())
            {
                await _linkFailureHandler.LogAndDisplayFailedLinksAsync(failedLinkedRecords);
            }

            // Success is returned even when some links failed; callers can find those through each
            // entity's LinkStatus.
            return new WorkflowResult<T[]>(WorkflowStatus.Success, sourceEntities.ToArray());

        }
    }
}
