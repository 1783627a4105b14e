using System.Collections.Generic;
using FluentValidation;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.RestoreLinks.ViewModels
{
    /// <summary>
    /// The screen that pairs each source vendor with one of the destination vendors. With
    /// allowsUnlinking a source may be left without a pair; it may also be marked to be added
    /// (the new-entity entry), which addsToDestination makes the default.
    /// </summary>
    public sealed class RelinkVendorsViewModel : LinkEntitiesViewModel<Vendor, Vendor>
    {
        public RelinkVendorsViewModel(string title, string explanation, string confirmButtonText,
            string newEntityButtonText, string sourceCompanyDescription, string destinationCompanyDescription,
            IEnumerable<Vendor> sourceEntities, IEnumerable<Vendor> destinationEntities, IWorkflowManager workflowManager,
            IValidator<AddEntityRequest> validator, ILogManager logManager,
            bool allowsUnlinking = true, bool addsToSource = false, bool addsToDestination = false)
            : base(title, explanation, confirmButtonText, newEntityButtonText, sourceCompanyDescription,
              destinationCompanyDescription, sourceEntities, destinationEntities, workflowManager, validator, logManager,
              true, !allowsUnlinking, addsToDestination)
        {
            AddsToSource = addsToSource;
        }

        public bool AddsToSource { get; private set; }
    }
}
