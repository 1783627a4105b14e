/*
 * Runs one customer relinking step. It logs the counts, and when there are no source customers it
 * shows an empty-source view and returns Canceled. Otherwise it builds a selection view model from
 * the injected factory and publishes it through the renderer, returning Canceled if the user
 * cancels. When the user confirms, it shows a loading view for the destination system and passes
 * the chosen links to the linking service inside the workflow manager.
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
    public class RelinkCustomersController : ILinkEntitiesController<Customer>
    {
        /// <summary>
        /// Turns the (source, destination) pair into the selection view model. It is called once
        /// per LinkEntitiesAsync, after the empty-source check.
        /// </summary>
        private readonly Func<IEnumerable<Customer>, IEnumerable<Customer>, RelinkCustomersViewModel>
            _relinkCustomersViewModelFactoryMethod;

        private readonly ILinkingService<Customer> _relinkCustomersService;
        private readonly IWorkflowRenderer _renderer;
        private readonly ILogManager _logManager;
        private readonly IWorkflowManager _workflowManager;
        /// <summary>
        /// Used only to pick the loading view. It defaults to QuickBooks when the argument is
        /// omitted.
        /// </summary>
        private readonly CommunicatingSystem _entityDestinationSystem;
        private readonly ILog _log;

        public RelinkCustomersController(
            Func<IEnumerable<Customer>, IEnumerable<Customer>, RelinkCustomersViewModel> relinkCustomersViewModelFactoryMethod,
            ILinkingService<Customer> relinkCustomersService,
            IWorkflowRenderer renderer,
            ILogManager logManager,
            IWorkflowManager workflowManager,
            CommunicatingSystem entityDestinationSystem = CommunicatingSystem.QuickBooks)
        {
            // logManager is dereferenced below to create the logger, so it is checked up front.
            logManager.RequireNotNull("logManager");
            _relinkCustomersViewModelFactoryMethod = relinkCustomersViewModelFactoryMethod;
            _relinkCustomersService = relinkCustomersService;
            _renderer = renderer;
            _logManager = logManager;
            _workflowManager = workflowManager;
            _entityDestinationSystem = entityDestinationSystem;
            _renderer = renderer;
            // GetType gives the runtime type, so a subclass logs under its own name.
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> LinkEntitiesAsync(IEnumerable<Customer> source,
            IEnumerable<Customer> destination)
        {
            // Count() walks each sequence just for this log line, and source is walked again by
            // Any below.
            _log.InfoFormat("LinkEntitiesAsync source:{0}, destination:{1}", source.Count(), destination.Count());

            // With no source customers there is nothing to link, so an informational view is shown
            // and awaited instead of the selection view.
            if (!source.Any())
            {
                await
                    _renderer.PublishViewAsync(new EmptySourceViewModel(_workflowManager, _logManager)
                        {TypeOfEntity = "Customers"});

                // This returns Canceled even though the user did not cancel, because no links were
                // made.
                return WorkflowStatus.Canceled;
            }

            var linkViewModel = _relinkCustomersViewModelFactoryMethod(source, destination);

            // The awaited result carries both a Status and, in Result, the links the user
            // selected.
            var linkSelectionResults = await
                _renderer.PublishViewAsync(linkViewModel);

            if (linkSelectionResults.Status == WorkflowStatus.Canceled)
            {
                _log.Info("LinkEntitiesAsync Canceled");
                return WorkflowStatus.Canceled;
            }

            // The loading view is shown before Link starts, so the wait has a visible message.
            _renderer.PublishLoadingView(_entityDestinationSystem, Properties.Resources.LinkingCustomersLoadingMessage);

            await _workflowManager.RunAsync(() => _relinkCustomersService.Link(linkSelectionResults.Result));

            // Success is returned only once the RunAsync task has been awaited.
            return WorkflowStatus.Success;
        }
    }
}
