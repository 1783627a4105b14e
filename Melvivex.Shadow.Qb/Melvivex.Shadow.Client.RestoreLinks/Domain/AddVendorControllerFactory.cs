/*
 * Builds the paired-entities controller for the step that adds QuickBooks vendors to Melvivex.
 * Make wraps the new-vendor source provider and the empty Melvivex vendor provider in
 * WorkflowEntitiesProvider instances tagged QuickBooks and Melvivex, sharing the vendor loading
 * message and renderer. PairEntitiesControllerFactory then combines them with a relink vendors
 * controller and AddVendorsToMelvivexService. The relink controller uses NullLinkingService, so
 * its linking returns the unlinked vendors untouched, and persisting is left to the add service.
 * All collaborators are held in readonly fields, and Make creates new objects on every call.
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
  public class AddVendorControllerFactory
  {
    private readonly NewQuickBooksVendorProvider _sourceProvider;
    /// <summary>
    /// Only an EmptyMelvivexVendorProvider can be stored here through the constructor, so the
    /// Melvivex vendor list shown in this step starts empty.
    /// </summary>
    private readonly IMelvivexVendorProvider _destinationProvider;
    private readonly AddVendorsToMelvivexService _addVendorsToMelvivexService;
    private readonly IWorkflowRenderer _renderer;
    private readonly PairEntitiesControllerFactory _pairEntitiesControllerFactory;
    private readonly IWorkflowManager _workflowManager;
    private readonly ILogManager _logManager;
    /// <summary>
    /// Linking service for the relink controller. It returns each link's Unlinked vendor and
    /// creates no pairings.
    /// </summary>
    private readonly NullLinkingService<Vendor> _nullLinkingService;

    /// <summary>
    /// Concrete parameter types bind this factory to the New QuickBooks vendor provider, the empty
    /// Melvivex provider and the Melvivex add service.
    /// </summary>
    public AddVendorControllerFactory(NewQuickBooksVendorProvider sourceProvider,
                                   EmptyMelvivexVendorProvider destinationProvider,
                                   PairEntitiesControllerFactory pairEntitiesControllerFactory,
                                   AddVendorsToMelvivexService addVendorsToMelvivexService,
                                   NullLinkingService<Vendor> nullLinkingService,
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
      _addVendorsToMelvivexService = addVendorsToMelvivexService;
    }

    public PairEntitiesController<Vendor> Make()
    {
      // Source list: QuickBooks vendors that have no Melvivex counterpart, shown under the vendor
      // loading message.
      var sourceEntitiesProvider = new WorkflowEntitiesProvider<Vendor>(Resources.LoadingVendorsMessage,
                                                                        CommunicatingSystem.QuickBooks,
                                                                        _renderer, _sourceProvider);

      // Destination list: tagged Melvivex, and empty because its provider yields nothing.
      var destinationEntitiesProvider = new WorkflowEntitiesProvider<Vendor>(Resources.LoadingVendorsMessage,
                                                                             CommunicatingSystem.Melvivex,
                                                                             _renderer, _destinationProvider);

      // Argument order is source, destination, link controller, add service. The add service gets
      // the vendors the user keeps in this step.
      return _pairEntitiesControllerFactory.MakeController(sourceEntitiesProvider, destinationEntitiesProvider, MakeRelinkVendorsController(), _addVendorsToMelvivexService);
    }

    private ILinkEntitiesController<Vendor> MakeRelinkVendorsController()
    {
      // The view model is built when the controller has both lists. Its validator compares a newly
      // entered vendor name, case-insensitively, with the destination names and the names already
      // added. Unlinking is enabled and neither side is added to, as the flags show.
      return new RelinkVendorsController((sourceEntities, destinationEntities) => new RelinkVendorsViewModel(title: "Add Vendors to Melvivex",
                                                                                                             explanation: "",
                                                                                                             confirmButtonText: "Next",
                                                                                                             newEntityButtonText: "Add Vendor",
                                                                                                             sourceCompanyDescription: "QuickBooks Vendors", destinationCompanyDescription: "Melvivex Vendors",
                                                                                                             sourceEntities: sourceEntities,
                                                                                                             destinationEntities: destinationEntities,
                                                                                                             workflowManager: _workflowManager,

                                                                                                             validator: new AddEntityRequestValidator(destinationEntities), logManager: _logManager,

                                                                                                             allowsUnlinking: true,
                                                                                                             addsToSource: false,
                                                                                                             addsToDestination: false),
                                         _nullLinkingService, _renderer, _logManager, _workflowManager, CommunicatingSystem.Melvivex);
    }
  }
}
