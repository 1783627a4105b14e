/*
 * Adapts the generic entity-linking controller to vendors when payments are sent up. Two vendors
 * count as linked when their ClientReferenceId values match. Linking copies the destination's Id
 * onto the source. The view model is built from shared and payment resources. The workflow manager
 * and log manager go to the base class and are also kept here for building that view model.
 */
using System.Collections.Generic;

using GalaSoft.MvvmLight.Messaging;

using Melvivex.Shadow.Client.Integration.Domain;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.Properties;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

using Payments = Melvivex.Shadow.Client.Payments.Properties.Resources;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    public class SendPaymentsLinkVendorsUpController : LinkEntitiesController<Vendor>
    {
        readonly IWorkflowManager _workflowManager;
        readonly ILogManager _logManager;

        // constructors

        public SendPaymentsLinkVendorsUpController(IWorkflowRenderer workflowRenderer,
            IMelvivexVendorUpLinkingService linkPersister,
            IWorkflowManager workflowManager,
            ILogManager logManager,
            IQuickBooksVendorProvider quickBooksVendorProvider,
            IMessenger messenger)
            : base(workflowRenderer, linkPersister, workflowManager, logManager, quickBooksVendorProvider, messenger)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
        }

        // LinkEntitiesController<Vendor> overrides

        protected override bool AreEntitiesLinked(Vendor source, Vendor destination)
        {
            source.RequireNotNull("source");
            destination.RequireNotNull("destination");

            // Blank ids never count as linked: two empty ids give false, while "A" and "A" give
            // true. The comparison is ordinal and case-sensitive.
            return !string.IsNullOrWhiteSpace(source.ClientReferenceId) && source.ClientReferenceId == destination.ClientReferenceId;
        }

        protected override void LinkEntities(Vendor source, Vendor destination)
        {
            source.RequireNotNull("source");
            destination.RequireNotNull("destination");
            // Only the source vendor changes; the destination keeps its values.
            source.Id = destination.Id;
        }

        protected override AsyncViewModel<IEnumerable<EntityLink<Vendor, Vendor>>> GetViewModel(IEnumerable<Vendor> unlinked, IEnumerable<Vendor> available)
        {
            // A new request validator is created on each call, and the unlinked and available
            // vendors are passed through unchanged.
            return new LinkVendorsViewModel(Resources.LinkVendorsHeaderText,
                Payments.Properties.Resources.LinkVendorsCopy, Payments.Properties.Resources.LinkVendorsButton, Resources.LinkEntityAddToMelvivex,
                Resources.QuickBooksVendors, Resources.MelvivexVendors,
                unlinked, available, _workflowManager,
                new AddTradingPartnerRequestValidator(), _logManager, true);
        }
    }
}
