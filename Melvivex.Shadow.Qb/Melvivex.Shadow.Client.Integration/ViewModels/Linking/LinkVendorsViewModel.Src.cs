/*
 * Lets the user link vendors, with the vendor type used on both sides of the generic linking base.
 * It only forwards its arguments, adding two fixed flags of its own.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Integration.ViewModels.Linking
{
    public sealed class LinkVendorsViewModel : LinkEntitiesViewModel<Vendor, Vendor>
    {
        public LinkVendorsViewModel(
            string headerText,
            string pageCopy,
            string completeCommandCopy,
            string addCopy,
            string unlinkedHeader,
            string availableHeader,
            IEnumerable<Vendor> unlinkedEntities,
            IEnumerable<Vendor> availableEntities,
            IWorkflowManager workflowManager,
            FluentValidation.IValidator<AddEntityRequest> addEntityRequestValidator,
            RalveVio.Core.Log.ILogManager logManager,
            bool allowAdd = true) 
            : base(headerText, pageCopy, completeCommandCopy, addCopy, unlinkedHeader, availableHeader,
                  unlinkedEntities, availableEntities, workflowManager, addEntityRequestValidator, logManager, allowAdd, true, true)
        {
        }
    }
}
