/*
 * Builds the controller for the customer relinking step. Make wires RelinkCustomersService, the
 * renderer, the log manager and the workflow manager into a new RelinkCustomersController. It also
 * passes a lambda that builds the view model from the source and destination entity lists, using
 * fixed captions, a validator over the destination list and the flags for this step.
 */
namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
    using Melvivex.Shadow.Client.Integration.Controllers;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.RestoreLinks.Controllers;
    using Melvivex.Shadow.Client.RestoreLinks.Properties;
    using Melvivex.Shadow.Client.RestoreLinks.ViewModels;
    using Melvivex.Shadow.Domain.Sync;
    using RalveVio.Core.Log;

    public class RelinkCustomersControllerFactory
    {
        private readonly RelinkCustomersService _relinkCustomersService;

        private readonly IWorkflowRenderer _renderer;

        private readonly ILogManager _logManager;

        private readonly IWorkflowManager _workflowManager;

        public RelinkCustomersControllerFactory(
            RelinkCustomersService relinkCustomersService, 
            IWorkflowRenderer renderer, 
            ILogManager logManager, 
            IWorkflowManager workflowManager)
        {
            this._relinkCustomersService = relinkCustomersService;
            this._renderer = renderer;
            this._logManager = logManager;
            this._workflowManager = workflowManager;
        }

        /// <summary>
        /// Each call returns a new controller, and the lambda reads _workflowManager and
        /// _logManager from this factory whenever the controller invokes it.
        /// </summary>
        public ILinkEntitiesController<Customer> Make()
        {
            return new RelinkCustomersController(
                (sourceEntities, destinationEntities) => new RelinkCustomersViewModel(
                    "Link Customers", 
                    string.Format(Resources.RelinkEntityExplanationMessage, "customer"), 
                    "Next", 
                    "Add Customer", 
                    "Melvivex Customers", 
                    "QuickBooks Customers", 
                    sourceEntities, 
                    destinationEntities, 
                    _workflowManager, 
                    new AddEntityRequestValidator(destinationEntities), 
                    _logManager,
                    manualCrmLink: true,
                    supportsCustomCompany: false,
                    suportsVendorAsCustomer: false), 
                this._relinkCustomersService, 
                this._renderer, 
                this._logManager, 
                this._workflowManager, 
                CommunicatingSystem.QBCP);
        }
    }
}
