/*
 * Runs the link-restoring workflow: after authorization passes, it asks the user to choose
 * customers or vendors, then runs that kind's pairing controller followed by its adding
 * controller. The two result arrays are merged into one TradingPartner array and shown on a
 * confirmation view. The four pairing controllers are built once in the constructor from their
 * factories and reused on every run. Any non-Complete status from authorization or the landing
 * view stops the run and is passed back to the caller.
 */
#region

using System.Linq;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.Controllers;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.RestoreLinks.Authorizer;
using Melvivex.Shadow.Client.RestoreLinks.Domain;
using Melvivex.Shadow.Client.RestoreLinks.ViewModels;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Domain.Sync;
using log4net;

#endregion

namespace Melvivex.Shadow.Client.RestoreLinks.Controllers       {
  public class RestoreLinksController : IWorkflowController        {
    private readonly IWorkflowRenderer                     _renderer;
    private readonly ILogManager                           _logManager;
    private readonly IWorkflowManager                      _workflowManager;
    private readonly IRestoreLinksAuthorizer               _restoreLinksAuthorizer;
    private readonly PairEntitiesController<Customer>      _pairCustomersController;
    private readonly PairEntitiesController<Vendor>        _pairVendorsController;
    private readonly ILog                                  _log;
    private readonly PairEntitiesController<Customer>      _addCustomersController;
    private readonly PairEntitiesController<Vendor>        _addVendorsController;

    #region IWorkflowController Members

    /// <summary>
    /// Only the factories, renderer, log manager and session are checked for null. The session is
    /// checked but not stored.
    /// </summary>
    public RestoreLinksController(
        RestoreCustomerLinksControllerFactory customerFactory,
        AddCustomerControllerFactory addCustomerFactory,
        RestoreVendorLinksControllerFactory vendorFactory,
        AddVendorControllerFactory addVendorFactory,
        IWorkflowRenderer renderer,
        ILogManager logManager,
        UserSession userSession,
        IWorkflowManager workflowManager,
        IRestoreLinksAuthorizer restoreLinksAuthorizer
        ) {
      customerFactory.RequireNotNull("customerFactory");
      addCustomerFactory.RequireNotNull("addCustomerFactory");
      addVendorFactory.RequireNotNull("addVendorFactory");
      vendorFactory.RequireNotNull("vendorFactory");
      renderer.RequireNotNull("renderer");
      logManager.RequireNotNull("logManager");
      userSession.RequireNotNull("userSession");
      _renderer = renderer;
      _logManager = logManager;
      _workflowManager = workflowManager;
      _restoreLinksAuthorizer = restoreLinksAuthorizer;
      // GetType() names the logger after the runtime type, so a subclass would log under its own
      // name.
      _log = logManager.GetLogger(GetType());
      // Each factory's Make is called once here, so every run of this instance shares these four
      // controllers.
      _pairCustomersController = customerFactory.Make();
      _pairVendorsController = vendorFactory.Make();
      _addCustomersController = addCustomerFactory.Make();
      _addVendorsController = addVendorFactory.Make();
    }

    /// <summary>
    /// Returns Complete whenever a branch runs, even if the user cancels inside the pairing step,
    /// because the branch methods return no status.
    /// </summary>
    public async Task<WorkflowStatus> RunAsync() {
      _log.Info( "Update Network" );
      _renderer.HeaderTitle = Properties.Resources.WorkflowHeader;
      _renderer.Initialize();
      WorkflowStatus authorizeResult = await _restoreLinksAuthorizer.AuthorizeAsync();
      // A status such as Canceled from the authorizer is returned unchanged, and the landing view
      // is never shown.
      if( authorizeResult != WorkflowStatus.Complete ) {
        return authorizeResult;
      }
      WorkflowResult<LinkingSelection> result = await _renderer.PublishViewAsync( new RelinkLandingViewModel( _workflowManager, _logManager ) );
      if( result.Status != WorkflowStatus.Complete ) {
        return result.Status;
      }
      // Every selection other than Customers, not just Vendors, takes the vendor branch.
      if( result.Result == LinkingSelection.Customers ) {
        await LaunchLinkCustomersWorkflow();
      }
      else {
        await LaunchLinkVendorsWorkflow();
      }
      return WorkflowStatus.Complete;
    }

    #endregion

    /// <summary>
    /// Pairs existing vendors, then runs the add step, then shows one combined confirmation. The
    /// add step runs only if pairing was not canceled.
    /// </summary>
    private async Task LaunchLinkVendorsWorkflow() {
      _log.Info( "LaunchLinkVendorsWorkflow" );
      WorkflowResult<Vendor[]> linkVendorsResult = await _pairVendorsController.PairEntitiesAsync();
      _log.Info( $"linkVendorsResult:{linkVendorsResult.Result.Count()}" );
      // Only Canceled ends the branch early. Any other status still goes on to the add step.
      if( linkVendorsResult.Status == WorkflowStatus.Canceled ) {
        _log.Info( "linkVendorsResult.Status Canceled" );
        return;
      }
      WorkflowResult<Vendor[]> addVendorsResult = await _addVendorsController.PairEntitiesAsync();
      Vendor[] addCustomersResult = addVendorsResult.Result;
      _log.InfoFormat( "addCustomersResult:{0}", addCustomersResult.Length );
      // Both arrays are cast to TradingPartner so that customer and vendor paths can use the same
      // ConfirmationViewModel. Union drops entries that compare equal, so 3 paired plus 2 added
      // gives at most 5 partners.
      TradingPartner[] all = linkVendorsResult.Result
                                .Select( x => (TradingPartner)x )
                                .Union( addCustomersResult.Select( x => (TradingPartner)x ) )
                                .ToArray();
      // The confirmation view's result is awaited but not read, so nothing the user does there
      // changes the returned status.
      await _renderer.PublishViewAsync( new ConfirmationViewModel( all, Properties.Resources.ResultsHeader, _workflowManager, _logManager ) );
    }

    /// <summary>
    /// Mirrors the vendor branch step for step, using the customer pairing and adding controllers
    /// instead.
    /// </summary>
    private async Task LaunchLinkCustomersWorkflow() {
      _log.Info( "LaunchLinkCustomersWorkflow" );
      WorkflowResult<Customer[]> linkCustomersResult = await _pairCustomersController.PairEntitiesAsync();
      _log.InfoFormat( "linkCustomersResult:{0}", linkCustomersResult.Result.Count() );
      if( linkCustomersResult.Status == WorkflowStatus.Canceled ) {
        _log.Info( "linkCustomersResult.Status Canceled" );
        return;
      }
      WorkflowResult<Customer[]> addCustomersResult = await _addCustomersController.PairEntitiesAsync();
      Customer[] addCustomersResult1 = addCustomersResult.Result;
      _log.InfoFormat( "addCustomersResult:{0}", addCustomersResult1.Length );
      // With 4 linked and 1 added customer, the array has 5 entries unless an added one equals a
      // linked one, in which case it has 4.
      var all = linkCustomersResult.Result.Select( x => (TradingPartner)x )
                         .Union( addCustomersResult1.Select( x => (TradingPartner)x ) )
                         .ToArray();
      await _renderer.PublishViewAsync( new ConfirmationViewModel( all, Properties.Resources.ResultsHeader, _workflowManager, _logManager ) );
    }
  }
}
