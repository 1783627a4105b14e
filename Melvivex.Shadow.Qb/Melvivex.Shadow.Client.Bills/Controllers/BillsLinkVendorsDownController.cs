/*
 * Links Melvivex vendors to QuickBooks vendors for the download direction by filling in three
 * hooks of LinkEntitiesController. One hook decides when two vendors already match, one copies the
 * identity when they are linked, and one builds the view model for matching the rest by hand. The
 * base class is given a NullEntityProvider in place of a real entity provider.
 */
using FluentValidation;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Integration.Domain;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Bills.Properties;

namespace Melvivex.Shadow.Client.Bills.Controllers
{
    public class BillsLinkVendorsDownController : LinkEntitiesController<Vendor>
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;

        public BillsLinkVendorsDownController(
            IWorkflowRenderer workflowRenderer,
            IMelvivexVendorDownLinkingService linkPersister,
            IWorkflowManager workflowManager,
            ILogManager logManager,
            IMessenger messenger
            )
            : base(
                workflowRenderer,
                linkPersister,
                workflowManager,
                logManager, new NullEntityProvider<Vendor>(), messenger)
        {
            // Both are kept here as well because GetViewModel passes them on to each new view
            // model.
            _workflowManager = workflowManager;
            _logManager = logManager;
        }

        protected override bool AreEntitiesLinked(Vendor source, Vendor destination)
        {
            source.RequireNotNull("source");
            destination.RequireNotNull("destination");

            // Vendors match only when the source has a non-blank ClientReferenceId equal to the
            // destination's by exact, case-sensitive comparison; for example "A1" and "a1" do not
            // match, and two whitespace-only ids do not match either.
            return !string.IsNullOrWhiteSpace(source.ClientReferenceId) && source.ClientReferenceId == destination.ClientReferenceId;
        }

        protected override void LinkEntities(
            Vendor source,
            Vendor destination)
        {
            source.RequireNotNull("source");
            destination.RequireNotNull("destination");

            // Linking mutates the destination by copying the source Id onto it; ClientReferenceId
            // and other fields are left as they are.
            destination.Id = source.Id;
        }

        protected override AsyncViewModel<System.Collections.Generic.IEnumerable<EntityLink<Vendor, Vendor>>> GetViewModel(
            System.Collections.Generic.IEnumerable<Vendor> unlinked,
            System.Collections.Generic.IEnumerable<Vendor> available)
        {
            // Each view model gets its own new AddTradingPartnerRequestValidator, mixing shared
            // Integration resource strings with this assembly's own down-direction page copy and
            // button text.
            return new LinkVendorsViewModel(
                Integration.Properties.Resources.LinkVendorsHeaderText,
                Resources.LinkVendorsDownPageCopy, 
                Resources.LinkVendorsDownButton,
                Integration.Properties.Resources.LinkEntitiesAddToQuickBooks,
                Integration.Properties.Resources.MelvivexVendors,
                Integration.Properties.Resources.QuickBooksVendors,
                unlinked, 
                available,
                _workflowManager,
                new AddTradingPartnerRequestValidator(),
                _logManager,
                true);
        }
    }
}
