/*
 * Overrides three hooks of the generic customer-linking base: a test for whether two customers are
 * already linked, the view model for the linking page, and linking a chosen pair. Every
 * constructor argument goes to the base, and the workflow and log managers are also kept here for
 * the view model. A link is recorded by exchanging identifiers between the two Customer objects,
 * which is what the link test then checks.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Domain;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Invoices.Properties;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using GalaSoft.MvvmLight.Messaging;

namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    /// <summary>
    /// Links customers from the online network down to the bookkeeping side; the source list comes
    /// from the Melvivex customer provider passed to the base.
    /// </summary>
    public class InvoicesLinkCustomersDownController : LinkEntitiesController<Customer>
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;

        public InvoicesLinkCustomersDownController(IWorkflowRenderer workflowRenderer, IMelvivexCustomerLinkingService linkPersister, IWorkflowManager workflowManager, ILogManager logManager, IMelvivexCustomerProvider allSourceEntitiesProvider, IMessenger messenger)
            : base(workflowRenderer, linkPersister, workflowManager, logManager, allSourceEntitiesProvider, messenger)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
        }

        protected override bool AreEntitiesLinked(Customer source, Customer destination)
        {
            source.RequireNotNull("source");
            destination.RequireNotNull("destination");

            // Two customers count as linked only when the source has a non-blank ClientReferenceId
            // equal to the destination's, compared ordinally and case-sensitively, so two
            // customers that both lack a reference are never linked, and "AB1" against "ab1" does
            // not match.
            return (!string.IsNullOrWhiteSpace(source.ClientReferenceId) && source.ClientReferenceId == destination.ClientReferenceId);
        }

        protected override AsyncViewModel<IEnumerable<EntityLink<Customer, Customer>>> GetViewModel(IEnumerable<Customer> unlinked, IEnumerable<Customer> available)
        {
            // Labels follow the down direction: the Melvivex list title comes before the
            // QuickBooks one and the add label names QuickBooks, while the up controller passes
            // these titles swapped.
            return new LinkCustomersViewModel(
                Shadow.Client.Integration.Properties.Resources.LinkCustomersHeaderText,
                Resources.LinkCustomersDownPageCopy,
                Resources.LinkCustomersDownButton,
                Integration.Properties.Resources.LinkEntitiesAddToQuickBooks,
                Integration.Properties.Resources.MelvivexCustomers,
                Integration.Properties.Resources.QuickBooksCustomers,
                unlinked,
                available,
                _workflowManager,
                new AddTradingPartnerRequestValidator(),
                _logManager,
                true);
        }

        protected override void LinkEntities(Customer source, Customer destination)
        {
            source.RequireNotNull("source");
            destination.RequireNotNull("destination");

            // The source takes over the destination's Jobs reference, replacing any jobs it held.
            source.Jobs = destination.Jobs;

            // Identifiers flow both ways: the destination gets the source Id and the source gets
            // the destination ClientReferenceId, after which AreEntitiesLinked returns true for
            // the pair if that reference is non-blank.
            destination.Id = source.Id;
            source.ClientReferenceId = destination.ClientReferenceId;
        }
    }
}
