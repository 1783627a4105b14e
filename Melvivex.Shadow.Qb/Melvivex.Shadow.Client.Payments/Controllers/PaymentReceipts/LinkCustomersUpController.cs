/*
 * Supplies the customer-specific parts of the upload link step on top of
 * LinkEntitiesController<Customer>. The base receives the up linking service, the workflow
 * collaborators and a NullEntityProvider, while the overrides test whether a pair already matches,
 * copy identifiers across a chosen pair and build the view model.
 * PaymentReceiptsUpPairCustomersController passes this class to the pairing controller factory as
 * its link controller.
 */
using System.Collections.Generic;
using FluentValidation;
using GalaSoft.MvvmLight.Messaging;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Client.Integration.Domain;
using Melvivex.Shadow.Client.Integration.Linking;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Properties;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    /// <summary>
    /// Links QuickBooks customers (source) to Melvivex customers (destination) for the upload
    /// direction; no extra entities are offered, since the provider passed to the base is a
    /// NullEntityProvider.
    /// </summary>
    public class LinkCustomersUpController : LinkEntitiesController<Customer>
    {
        /// <summary>
        /// Both fields are held only so that GetViewModel can hand them to each
        /// LinkCustomersViewModel it creates.
        /// </summary>
        private readonly ILogManager _logManager;
        private readonly IWorkflowManager _workflowManager;

        public LinkCustomersUpController(IWorkflowRenderer workflowRenderer, IMelvivexCustomerUpLinkingService linkPersister,
            IWorkflowManager workflowManager, ILogManager logManager, IMessenger messenger)
            : base(
                workflowRenderer, linkPersister, workflowManager, logManager,
                new NullEntityProvider<Customer>(), messenger)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
        }

        protected override bool AreEntitiesLinked(Customer source, Customer destination)
        {
            source.RequireNotNull("source");
            destination.RequireNotNull("destination");

            // Here the destination's ClientReferenceId must be non-blank, unlike the down
            // controller, which checks the source. A QuickBooks customer with reference "C7"
            // matches a Melvivex customer with "C7", but blank references never match.
            var result = !string.IsNullOrWhiteSpace(destination.ClientReferenceId) &&
                         source.ClientReferenceId == destination.ClientReferenceId;
            return result;
        }

        protected override void LinkEntities(Customer source, Customer destination)
        {
            source.RequireNotNull("source");
            destination.RequireNotNull("destination");

            // The source takes the destination's Id and the destination takes the source's Jobs,
            // so after linking the QuickBooks customer carries the Melvivex Id.
            source.Id = destination.Id;
            destination.Jobs = source.Jobs;
        }

        /// <summary>
        /// The add-entity text names Melvivex, where the down controller names QuickBooks.
        /// </summary>
        protected override AsyncViewModel<IEnumerable<EntityLink<Customer, Customer>>> GetViewModel(
            IEnumerable<Customer> unlinked, IEnumerable<Customer> available)
        {
            // The QuickBooks column header comes before the Melvivex one here, matching source then
            // destination; the down controller swaps them.
            return new LinkCustomersViewModel(
                Resources.LinkCustomersHeaderText,
                Resources.LinkCustomersCopy,
                Resources.LinkCustomersButton,
                string.Format(Resources.LinkAddEntityCopy, "Melvivex"),
                string.Format(Resources.LinkQbColumnHeaderText, "Customers"),
                string.Format(Resources.LinkVpColumnHeaderText, "Customers"),
                unlinked,
                available,
                _workflowManager,
                new AddTradingPartnerRequestValidator(),
                _logManager,
                true);
        }
    }
}
