/*
 * Builds the controller for the step that links Melvivex vendors to QuickBooks vendors. Make
 * creates a RelinkVendorsController from a view-model lambda and RelinkVendorsService, tagged
 * CommunicatingSystem.QuickBooks. Unlike the add factories, it returns the link controller
 * directly, with no entity providers, pairing factory or add service. The view model takes its
 * source and destination lists from the controller when it invokes the lambda. The four
 * collaborators are set once in the constructor, and every Make call creates a new controller and
 * validator.
 */
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.RestoreLinks.Controllers;
using Melvivex.Shadow.Client.RestoreLinks.Properties;
using Melvivex.Shadow.Client.RestoreLinks.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
  public class RelinkVendorsControllerFactory
  {
    /// <summary>
    /// The linking service passed to the controller. Unlike the add-step factories, this step uses
    /// a real service rather than NullLinkingService.
    /// </summary>
    private readonly RelinkVendorsService _relinkVendorsService;
    private readonly IWorkflowRenderer _renderer;
    private readonly ILogManager _logManager;
    private readonly IWorkflowManager _workflowManager;

    public RelinkVendorsControllerFactory(RelinkVendorsService relinkVendorsService, IWorkflowRenderer renderer, ILogManager logManager, IWorkflowManager workflowManager)
    {
      _relinkVendorsService = relinkVendorsService;
      _renderer = renderer;
      _logManager = logManager;
      _workflowManager = workflowManager;
    }

    public ILinkEntitiesController<Vendor> Make()
    {
      // The explanation fills the resource's format placeholder with "vendor". The labels put
      // Melvivex vendors on the source side and QuickBooks vendors on the destination side. The
      // validator is built over destinationEntities, so an added vendor name must differ, ignoring
      // case, from those names and from names already added. Unlinking is allowed and both add
      // flags are off.
      return new RelinkVendorsController((sourceEntities, destinationEntities) => new RelinkVendorsViewModel(title: "Link Vendors",
                                                                                                                       explanation: string.Format(Resources.RelinkEntityExplanationMessage, "vendor"), confirmButtonText: "Next",
                                                                                                                       newEntityButtonText: "Add Vendor",
                                                                                                                       sourceCompanyDescription: "Melvivex Vendor", destinationCompanyDescription: "Link to QuickBooks Vendor",
                                                                                                                       sourceEntities: sourceEntities,
                                                                                                                       destinationEntities: destinationEntities,
                                                                                                                       workflowManager: _workflowManager,
                                                                                                                       validator: new AddEntityRequestValidator(destinationEntities), logManager: _logManager,
                                                                                                                       allowsUnlinking: true,
                                                                                                                       addsToSource: false,
                                                                                                                       addsToDestination: false),
                                      _relinkVendorsService, _renderer, _logManager, _workflowManager, CommunicatingSystem.QuickBooks);
    }
  }
}
