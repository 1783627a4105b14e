/*
 * Mirrors the down customer linker for the opposite direction: the base gets the QuickBooks
 * customer provider and the up-linking service, and the same three hooks are overridden. Linking
 * here copies only the destination Id onto the source and leaves client references alone.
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
    public class InvoicesLinkCustomersUpController : LinkEntitiesController<Customer>
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;

        /// <summary>
        /// The linking service comes first in this signature but goes to the base second, after the
        /// renderer.
        /// </summary>
        public InvoicesLinkCustomersUpController(IMelvivexCustomerUpLinkingService linkPersister, IWorkflowRenderer workflowRenderer, IWorkflowManager workflowManager, ILogManager logManager, IQuickBooksCustomerProvider quickBooksCustomerProvider, IMessenger messenger)
            : base(workflowRenderer, linkPersister, workflowManager, logManager, quickBooksCustomerProvider, messenger)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
        }

        protected override bool AreEntitiesLinked(Customer source, Customer destination)
        {
            source.RequireNotNull("source");
            destination.RequireNotNull("destination");

            // This uses the same rule as the down controller: a non-blank source ClientReferenceId
            // that equals the destination's, compared ordinally and case-sensitively.
            return (!string.IsNullOrWhiteSpace(source.ClientReferenceId) && source.ClientReferenceId == destination.ClientReferenceId);
        }

        protected override AsyncViewModel<IEnumerable<EntityLink<Customer, Customer>>> GetViewModel(IEnumerable<Customer> unlinked, IEnumerable<Customer> available)
        {
            // The QuickBooks list title now comes before the Melvivex one and the add label names
            // Melvivex, which reverses the down controller's order.
            return new LinkCustomersViewModel(
                 Shadow.Client.Integration.Properties.Resources.LinkCustomersHeaderText,
                 Resources.LinkCustomersUpPageCopy,
                 Resources.LinkCustomersButton,
                 Integration.Properties.Resources.LinkEntityAddToMelvivex,
                 Integration.Properties.Resources.QuickBooksCustomers,
                 Integration.Properties.Resources.MelvivexCustomers,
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

            // Only Id moves, and ClientReferenceId and Jobs stay untouched, so this call alone
            // does not change what AreEntitiesLinked returns for the pair.
            source.Id = destination.Id;
        }
    }
}
