/*
 * Runs the entity-filter workflow: it shows a landing view where the user picks customers or
 * vendors, then hands off to a typed FilterEntitiesController built from the matching provider,
 * exclusion service and view-model factory. The renderer is shared with the child controller, so
 * both views appear in the same workflow host. A non-complete status from either step is returned
 * unchanged to the caller.
 */
using System;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.FilterEntities.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using log4net;

namespace Melvivex.Shadow.Client.FilterEntities.Controllers
{
    public class FilterController : IWorkflowController, IFilterController
    {
        private readonly ILogManager _logManager;
        private readonly IWorkflowRenderer _renderer;
        private readonly IWorkflowManager _workflowManager;
        private readonly IQuickBooksCustomerProvider _customerProvider;
        private readonly IQuickBooksVendorProvider _vendorProvider;
        private readonly ICustomerExclusionService _customerExclusionService;
        private readonly IVendorExclusionService _vendorExclusionService;
        private readonly IVendorSelectionViewModelFactory _vendorSelectionViewModelFactory;
        private readonly ICustomerSelectionViewModelFactory _customerSelectionViewModelFactory;
        private readonly ILog _log;

        /// <summary>
        /// Only logManager is checked here, and only after all fields are assigned; the other
        /// dependencies are stored as given.
        /// </summary>
        public FilterController(ILogManager logManager, IWorkflowRenderer renderer, IWorkflowManager workflowManager, IQuickBooksCustomerProvider customerProvider, IQuickBooksVendorProvider vendorProvider, ICustomerExclusionService customerExclusionService, IVendorExclusionService vendorExclusionService, IVendorSelectionViewModelFactory vendorSelectionViewModelFactory, ICustomerSelectionViewModelFactory customerSelectionViewModelFactory)
        {
            _logManager = logManager;
            _renderer = renderer;
            _workflowManager = workflowManager;
            _customerProvider = customerProvider;
            _vendorProvider = vendorProvider;
            _customerExclusionService = customerExclusionService;
            _vendorExclusionService = vendorExclusionService;
            _vendorSelectionViewModelFactory = vendorSelectionViewModelFactory;
            _customerSelectionViewModelFactory = customerSelectionViewModelFactory;
            _logManager.RequireNotNull("logManager");
            // The logger is named after the runtime type, so a subclass would log under its own
            // name.
            _log = logManager.GetLogger(GetType());
        }

        public async Task<WorkflowStatus> RunAsync()
        {
            _log.Info("Filter Entities");
            // The header is set before the landing view is published, so the title is already in
            // place when it is shown.
            _renderer.HeaderTitle = Properties.Resources.WorkflowHeader;
            var launchResult = await GetFilterSelection();

            // Cancel or any other non-complete status from the landing view ends the workflow
            // here, and no entity controller is created.
            if (launchResult.Status != WorkflowStatus.Complete) return launchResult.Status;

            _log.Info(string.Format("LaunchFilterEntitiesWorkflow: {0}", launchResult.Result));

            switch (launchResult.Result)
            {
                // The customer exclusion service fills two roles: it reads the current exclusions
                // and it persists the new ones.
                case EntityType.Customer:
                    FilterEntitiesController<Customer> customersController = new FilterEntitiesController<Customer>(
                        _customerProvider,
                        _customerExclusionService,
                        _renderer,
                        _customerExclusionService,
                        _customerSelectionViewModelFactory);

                    return await customersController.FilterEntitiesAsync();
                // Same layout as the customer branch, with the vendor provider, exclusion service
                // and factory.
                case EntityType.Vendor:
                    FilterEntitiesController<Vendor> vendorsController = new FilterEntitiesController<Vendor>(
                        _vendorProvider,
                        _vendorExclusionService,
                        _renderer,
                        _vendorExclusionService,
                        _vendorSelectionViewModelFactory);

                    return await vendorsController.FilterEntitiesAsync();
                // Any value other than Customer or Vendor ends the workflow as cancelled.
                default:
                    return WorkflowStatus.Cancel;
            }
        }

        /// <summary>
        /// A new landing view model is created on each call, and the renderer's result, status plus
        /// chosen type, is returned as is.
        /// </summary>
        public async Task<WorkflowResult<EntityType>> GetFilterSelection()
        {
            var result = await _renderer.PublishViewAsync(new FilterLandingViewModel(_workflowManager, _logManager));
            return result;
        }
    }
}
