/*
 * Builds PairEntitiesController instances for any entity type. It holds the workflow manager, log
 * manager and link failure handler that every controller it makes shares, so callers supply only
 * the per-type providers, link controller and add service.
 */
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.Controllers
{
    public class PairEntitiesControllerFactory
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;
        private readonly ILinkFailureHandler _linkFailureHandler;

        public PairEntitiesControllerFactory(IWorkflowManager workflowManager,
                                            ILogManager logManager, ILinkFailureHandler linkFailureHandler)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
            _linkFailureHandler = linkFailureHandler;
        }

        /// <summary>
        /// Each call returns a new controller, whose constructor checks the providers, link
        /// controller, add service and log manager with RequireNotNull.
        /// </summary>
        public PairEntitiesController<T> MakeController<T>(IEntitiesProvider<T> sourceProvider, IEntitiesProvider<T> destinationProvider, ILinkEntitiesController<T> linkEntitiesController, IAddEntityService<T> addEntityService) where T : IUnlinkedEntity
        {
            return new PairEntitiesController<T>(sourceProvider, destinationProvider, linkEntitiesController, addEntityService, _workflowManager, _logManager, _linkFailureHandler);
        }
    }
}
