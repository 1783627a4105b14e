using System.Collections.Generic;
using FluentValidation;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.RestoreLinks.ViewModels
{
    /// <summary>
    /// The screen that pairs each source customer with one of the destination customers. With
    /// allowsUnlinking a source may be left without a pair; it may also be marked to be added
    /// (the new-entity entry), which addsToDestination makes the default.
    /// </summary>
    public sealed class RelinkCustomersViewModel : LinkEntitiesViewModel<Customer, Customer>
    {
        public RelinkCustomersViewModel(string title, string explanation, string confirmButtonText,
            string newEntityButtonText, string sourceCompanyDescription, string destinationCompanyDescription,
            IEnumerable<Customer> sourceEntities, IEnumerable<Customer> destinationEntities, IWorkflowManager workflowManager,
            IValidator<AddEntityRequest> validator, ILogManager logManager,
            bool manualCrmLink = false, bool supportsCustomCompany = false, bool suportsVendorAsCustomer = false,
            bool allowsUnlinking = true, bool addsToSource = false, bool addsToDestination = false)
            : base(title, explanation, confirmButtonText, newEntityButtonText, sourceCompanyDescription,
              destinationCompanyDescription, sourceEntities, destinationEntities, workflowManager, validator, logManager,
              true, !allowsUnlinking, addsToDestination)
        {
            ManualCrmLink = manualCrmLink;
            SupportsCustomCompany = supportsCustomCompany;
            SupportsVendorAsCustomer = suportsVendorAsCustomer;
            AddsToSource = addsToSource;
        }

        public bool ManualCrmLink { get; private set; }

        public bool SupportsCustomCompany { get; private set; }

        public bool SupportsVendorAsCustomer { get; private set; }

        public bool AddsToSource { get; private set; }
    }
}
