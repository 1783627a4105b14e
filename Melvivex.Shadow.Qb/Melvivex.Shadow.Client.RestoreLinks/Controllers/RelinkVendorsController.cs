/*
 * Runs one vendor relinking step. Both sequences are logged, and an empty source shows an
 * empty-source view and returns Canceled. Otherwise the factory builds a selection view model, the
 * renderer publishes it, and a cancelled selection returns Canceled. A confirmed selection shows a
 * loading view for the destination system, then runs the vendor linking service on the selected
 * links through the workflow manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.RestoreLinks.Domain;
using Melvivex.Shadow.Client.RestoreLinks.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using log4net;

namespace Melvivex.Shadow.Client.RestoreLinks.Controllers
{
    public class RelinkVendorsController : ILinkEntitiesController<Vendor>
    {
        /// <summary>
        /// Receives the source and destination vendors and returns the view the user picks links
        /// in. It is only invoked when source is non-empty.
        /// </summary>
        private readonly Func<IEnumerable<Vendor>, IEnumerable<Vendor>, RelinkVendorsViewModel>
            _relinkVendorsViewModelFactoryMethod;

        private readonly ILinkingService<Vendor> _relinkVendorsService;
        private readonly IWorkflowRenderer _renderer;
        private readonly ILogManager _logManager;
        private readonly IWorkflowManager _workflowManager;
        /// <summary>
        /// Decides which system the loading view names. QuickBooks is the default.
        /// </summary>
        private readonly CommunicatingSystem _entityDestinationSystem;
        private readonly ILog _log;

        public RelinkVendorsController(
            Func<IEnumerable<Vendor>, IEnumerable<Vendor>, RelinkVendorsViewModel> relinkVendorsViewModelFactoryMethod,
            ILinkingService<Vendor> relinkVendorsService,
            IWorkflowRenderer renderer,
            ILogManager logManager,
            IWorkflowManager workflowManager,
            CommunicatingSystem entityDestinationSystem = CommunicatingSystem.QuickBooks)
        {
            // This is the only argument validated, since the logger is obtained from it in this
            // constructor.
            logManager.RequireNotNull("logManager");
            _relinkVendorsViewModelFactoryMethod = relinkVendorsViewModelFactoryMethod;
            _relinkVendorsService = relinkVendorsService;
            _renderer = renderer;
            _logManager = logManager;
            _workflowManager = workflowManager;
            _entityDestinationSystem = entityDestinationSystem;
            _renderer = renderer;
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> LinkEntitiesAsync(IEnumerable<Vendor> source, IEnumerable<Vendor> destination)
        {
            // Both counts are computed here only for logging; Any and the factory enumerate again.
            _log.InfoFormat("LinkEntitiesAsync source:{0}, destination:{1}", source.Count(), destination.Count());

            // An empty vendor list skips selection entirely, and the user just acknowledges the
            // empty-source view.
            if (!source.Any())
            {
                await
                    _renderer.PublishViewAsync(new EmptySourceViewModel(_workflowManager, _logManager)
                        {TypeOfEntity = "Vendors"});

                // Canceled signals that no vendors were linked, even without a user cancel.
                return WorkflowStatus.Canceled;
            }

            var linkViewModel = _relinkVendorsViewModelFactoryMethod(source, destination);

            // Completes when the user finishes or cancels the selection view; Status and Result
            // are read below.
            var linkSelectionResults = await
                _renderer.PublishViewAsync(linkViewModel);

            if (linkSelectionResults.Status == WorkflowStatus.Canceled)
            {
                _log.Info("LinkEntitiesAsync Canceled");
                return WorkflowStatus.Canceled;
            }

            // Published ahead of linking so that a message is on screen while it runs.
            _renderer.PublishLoadingView(_entityDestinationSystem, Properties.Resources.LinkingVendorsLoadingMessage);

            // The lambda captures the selection result, and Link only sees Result after a
            // non-cancelled selection.
            await _workflowManager.RunAsync(() => _relinkVendorsService.Link(linkSelectionResults.Result));

            return WorkflowStatus.Success;
        }
    }
}
