/*
 * Adapts the generic entity-linking controller to vendors. Two vendors count as linked when they
 * share a non-blank client reference id. Linking copies the destination vendor's Id onto the
 * source vendor. The controller also supplies the vendor linking view model that lists unlinked
 * vendors beside the available ones.
 */
namespace Melvivex.Shadow.Client.Bills.Controllers
{
    using System.Collections.Generic;
    using System.Net.Http;

    using GalaSoft.MvvmLight.Messaging;

    using Integration.ViewModels.Linking;
    using Melvivex.Shadow.Client.Integration.Linking;
    using Melvivex.Shadow.Client.Integration.Properties;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    public class BillsLinkVendorsUpController : LinkEntitiesController<Vendor>
    {
        /// <summary>
        /// Kept so the view model can be given the same workflow manager that the base class
        /// receives.
        /// </summary>
        private readonly IWorkflowManager _workflowManager;

        private readonly ILogManager _logManager;

        public BillsLinkVendorsUpController(IMelvivexVendorUpLinkingService linkPersister, IWorkflowRenderer workflowRenderer, IWorkflowManager workflowManager, ILogManager logManager, IQuickBooksVendorProvider quickBooksVendorProvider, IMessenger messenger)
            : base(workflowRenderer, linkPersister, workflowManager, logManager, quickBooksVendorProvider, messenger)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
        }

        protected override bool AreEntitiesLinked(Vendor source, Vendor destination)
        {
            source.RequireNotNull("source");
            destination.RequireNotNull("destination");

            // A blank or whitespace reference id never matches, so two vendors that both lack one
            // are not treated as linked. The == comparison is ordinal and case-sensitive, so "a1"
            // and "A1" differ.
            return !string.IsNullOrWhiteSpace(source.ClientReferenceId) && source.ClientReferenceId == destination.ClientReferenceId;
        }

        protected override void LinkEntities(Vendor source, Vendor destination)
        {
            source.RequireNotNull("source");
            destination.RequireNotNull("destination");

            // Only the source vendor's Id is changed; its client reference id and the destination
            // vendor are left as they are.
            source.Id = destination.Id;
        }

        protected override AsyncViewModel<IEnumerable<EntityLink<Vendor, Vendor>>> GetViewModel(IEnumerable<Vendor> unlinked, IEnumerable<Vendor> available)
        {
            // Each call builds a new view model with a fresh add-request validator, fed the
            // header, page and button texts, the two column labels and both vendor lists.
            return new LinkVendorsViewModel(Resources.LinkVendorsHeaderText, Bills.Properties.Resources.LinkVendorsUpPageCopy, Bills.Properties.Resources.LinkVendorsUpButton, Resources.LinkEntityAddToMelvivex, Resources.QuickBooksVendors, Resources.MelvivexVendors, unlinked, available, _workflowManager, new Integration.Domain.AddTradingPartnerRequestValidator(), _logManager, true);
        }
    }
}
