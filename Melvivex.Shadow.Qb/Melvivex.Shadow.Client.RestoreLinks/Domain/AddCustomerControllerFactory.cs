/*
 * Builds the paired-entities controller for the step that adds QuickBooks customers to Melvivex.
 * Make wraps a source provider and a destination provider in WorkflowEntitiesProvider instances
 * that share one loading message and renderer, tagged QuickBooks and Melvivex respectively. It
 * then passes both, a relink controller and the add service to PairEntitiesControllerFactory. The
 * relink controller is given a view-model factory lambda and a NullLinkingService, so its linking
 * step hands back each link's unlinked customer unchanged. Every dependency is set once in the
 * constructor, and each call to Make builds new providers and controllers from those fields.
 */
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.RestoreLinks.Controllers;
using Melvivex.Shadow.Client.RestoreLinks.Properties;
using Melvivex.Shadow.Client.RestoreLinks.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
  public class AddCustomerControllerFactory
  {
    private readonly NewQuickBooksCustomerProvider _sourceProvider;
    /// <summary>
    /// Declared as the interface, but the constructor only accepts EmptyMelvivexCustomerProvider,
    /// so the destination list loaded by Make is always empty.
    /// </summary>
    private readonly IMelvivexCustomerProvider _destinationProvider;
    private readonly AddCustomersToMelvivexService _addCustomersToMelvivexService;
    private readonly IWorkflowRenderer _renderer;
    private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;
    private readonly IWorkflowManager _workflowManager;
    private readonly ILogManager _logManager;
    /// <summary>
    /// Given to the relink controller as its linking service; it returns each link's Unlinked
    /// customer and makes no pairing.
    /// </summary>
    private readonly NullLinkingService<Customer> _nullLinkingService;

    /// <summary>
    /// The parameter types are concrete classes (NewQuickBooksCustomerProvider,
    /// EmptyMelvivexCustomerProvider, AddCustomersToMelvivexService), so a container must register
    /// those classes themselves rather than their interfaces.
    /// </summary>
    public AddCustomerControllerFactory(NewQuickBooksCustomerProvider sourceProvider,
                                     EmptyMelvivexCustomerProvider destinationProvider,
                                     PairEntitiesControllerFactory pairEntitiesControllerFactory,
                                     AddCustomersToMelvivexService addCustomersToMelvivexService,
                                     NullLinkingService<Customer> nullLinkingService,
                                     IWorkflowRenderer renderer,
                                     IWorkflowManager workflowManager,
                                     ILogManager logManager)
    {
      _sourceProvider = sourceProvider;
      _destinationProvider = destinationProvider;
      _pairEntitiesControllerFactory = pairEntitiesControllerFactory;
      _renderer = renderer;
      _workflowManager = workflowManager;
      _logManager = logManager;
      _nullLinkingService = nullLinkingService;
      _addCustomersToMelvivexService = addCustomersToMelvivexService;
    }

    public PairEntitiesController<Customer> Make()
    {
      // Source side: customers from NewQuickBooksCustomerProvider, shown under the customer
      // loading message and tagged as QuickBooks data.
      var sourceEntitiesProvider = new WorkflowEntitiesProvider<Customer>(Resources.LoadingCustomersMessage,
                                                                          CommunicatingSystem.QuickBooks,
                                                                          _renderer, _sourceProvider);

      // Destination side: uses the same message and renderer but is tagged Melvivex. With the
      // empty provider it yields no customers.
      var destinationEntitiesProvider = new WorkflowEntitiesProvider<Customer>(Resources.LoadingCustomersMessage,
                                                                               CommunicatingSystem.Melvivex,
                                                                               _renderer, _destinationProvider);

      // Arguments go in source, destination, link controller, add service order. The add service
      // receives the customers chosen in this step.
      return _pairEntitiesControllerFactory.MakeController(sourceEntitiesProvider, destinationEntitiesProvider, MakeRelinkCustomersController(), _addCustomersToMelvivexService);
    }

    private ILinkEntitiesController<Customer> MakeRelinkCustomersController()
    {
      // The lambda runs only when the controller supplies both entity lists. The validator is
      // built over destinationEntities, so a customer name typed with "Add Customer" is rejected
      // when it matches, ignoring case, an existing destination name or one already added. All
      // three behaviour flags are fixed here: unlinking is allowed and neither side is added to.
      return new RelinkCustomersController((sourceEntities, destinationEntities) => new RelinkCustomersViewModel(title: "Add Customers to Melvivex",
                                                                                                                   explanation: "",
                                                                                                                   confirmButtonText: "Next",
                                                                                                                   newEntityButtonText: "Add Customer",
                                                                                                                   sourceCompanyDescription: "QuickBooks Customers",
                                                                                                                   destinationCompanyDescription: "Melvivex Customers",
                                                                                                                   sourceEntities: sourceEntities,
                                                                                                                   destinationEntities: destinationEntities,
                                                                                                                   workflowManager: _workflowManager,
                                                                                                                   validator: new AddEntityRequestValidator(destinationEntities), logManager: _logManager,
                                                                                                                   allowsUnlinking: true, addsToSource: false, addsToDestination: false),
                                           _nullLinkingService, _renderer, _logManager, _workflowManager, CommunicatingSystem.Melvivex);
    }
  }
}
