/*
 * Vendor counterpart of the bank-account linking controller: it plugs vendor link rules and
 * LinkVendorsViewModel into LinkEntitiesController<Vendor>, and passes a
 * NullEntityProvider<Vendor> to the base.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Integration.Domain;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
	public class LinkVendorsDownController : LinkEntitiesController<Vendor>
	{
		private readonly IWorkflowManager _workflowManager;
		private readonly ILogManager _logManager;

		public LinkVendorsDownController(IWorkflowRenderer workflowRenderer,
			IMelvivexVendorDownLinkingService linkPersister, 
			IWorkflowManager workflowManager,
			ILogManager logManager, 
			IMessenger messenger) 
			: base(workflowRenderer, linkPersister, workflowManager, logManager, new NullEntityProvider<Vendor>(), messenger)
		{
			// Stored only so GetViewModel can hand them to LinkVendorsViewModel.
			_workflowManager = workflowManager;
			_logManager = logManager;
		}

		protected override bool AreEntitiesLinked(Vendor source, Vendor destination)
		{
			source.RequireNotNull("source");
			destination.RequireNotNull("destination");

			// Unlike bank accounts, the blank check is on the source reference. A source with " "
			// never links, while any non-blank source reference must equal the destination's
			// exactly.
			return !string.IsNullOrWhiteSpace(source.ClientReferenceId) && source.ClientReferenceId == destination.ClientReferenceId;
		}

		protected override void LinkEntities(Vendor source, Vendor destination)
		{
			source.RequireNotNull("source");
			destination.RequireNotNull("destination");

			// Linking copies only the source Id onto the destination vendor.
			destination.Id = source.Id;
		}

		protected override AsyncViewModel<System.Collections.Generic.IEnumerable<EntityLink<Vendor, Vendor>>> GetViewModel(System.Collections.Generic.IEnumerable<Vendor> unlinked, System.Collections.Generic.IEnumerable<Vendor> available)
		{
			// Adds a LinkAddEntityCopy line formatted with "QuickBooks" and uses
			// AddTradingPartnerRequestValidator for new vendors; the trailing true is passed
			// through as is.
			return new LinkVendorsViewModel(
				Resources.LinkVendorsHeaderText,
				Resources.LinkVendorsCopy,
				Resources.LinkVendorsButton,
				string.Format(Resources.LinkAddEntityCopy, "QuickBooks"), 
				string.Format(Resources.LinkVpColumnHeaderText, "Vendors"),
				string.Format(Resources.LinkQbColumnHeaderText, "Vendors"),
				unlinked,
				available,
				_workflowManager,
				new AddTradingPartnerRequestValidator(),
				_logManager,
				true);
		}
	}
}
