/*
 * Supplies the customer-specific parts of a link step for the down direction on top of
 * LinkEntitiesController<Customer>. The base receives the customer linking service, the workflow
 * collaborators and a NullEntityProvider. This class decides when two customers already match,
 * copies identifiers across a chosen pair and builds the view model in which the user makes pairs.
 * The up controller mirrors it with the source and destination roles swapped.
 */
using System.Collections.Generic;
using FluentValidation;
using GalaSoft.MvvmLight.Messaging;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Integration.Domain;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using CodeContractExtensions = RalveVio.Core.CodeContracts.CodeContractExtensions;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public class LinkCustomersDownController : LinkEntitiesController<Customer>
    {
        private readonly ILogManager _logManager;
        private readonly IWorkflowManager _workflowManager;

        public LinkCustomersDownController(IWorkflowRenderer workflowRenderer, IMelvivexCustomerLinkingService linkPersister,
            IWorkflowManager workflowManager, ILogManager logManager, IMessenger messenger)
            : base(
                workflowRenderer, linkPersister, workflowManager, logManager,
                new NullEntityProvider<Customer>(), messenger)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
        }

        /// <summary>
        /// Only the source's ClientReferenceId must be non-blank. For example, a source with "C7"
        /// and a destination with "C7" count as linked, but two blank or whitespace references
        /// never do, so unset references are not treated as a match.
        /// </summary>
        protected override bool AreEntitiesLinked(Customer source, Customer destination)
        {
            CodeContractExtensions.RequireNotNull(source, "source");
            CodeContractExtensions.RequireNotNull(destination, "destination");

            var result = !string.IsNullOrWhiteSpace(source.ClientReferenceId) &&
                         source.ClientReferenceId == destination.ClientReferenceId;
            return result;
        }

        protected override void LinkEntities(Customer source, Customer destination)
        {
            CodeContractExtensions.RequireNotNull(source, "source");
            CodeContractExtensions.RequireNotNull(destination, "destination");

            // The Id flows from source to destination while the job list flows back from
            // destination to source, the reverse of the up controller.
            destination.Id = source.Id;
            source.Jobs = destination.Jobs;
        }

        protected override AsyncViewModel<IEnumerable<EntityLink<Customer, Customer>>> GetViewModel(
            IEnumerable<Customer> unlinked, IEnumerable<Customer> available)
        {
            // The add-entity text names QuickBooks, and the LinkVpColumnHeaderText header comes
            // before the LinkQbColumnHeaderText one, the opposite order to the up controller.
            return new LinkCustomersViewModel(
                Resources.LinkCustomersHeaderText,
                Resources.LinkCustomersCopy,
                Resources.LinkCustomersButton,
                string.Format(Resources.LinkAddEntityCopy, "QuickBooks"),
                string.Format(Resources.LinkVpColumnHeaderText, "Customers"),
                string.Format(Resources.LinkQbColumnHeaderText, "Customers"),
                unlinked,
                available,
                _workflowManager,
                new AddTradingPartnerRequestValidator(),
                _logManager,
                true);
        }
    }
}
