/*
 * Specialises the generic linking page for customers, with Customer as both of its type
 * parameters. Every argument is passed straight through to the base class, and the two final flags
 * are always set to true.
 */
using System.Collections.Generic;
using FluentValidation;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.ViewModels.Linking
{
    public sealed class LinkCustomersViewModel : LinkEntitiesViewModel<Customer, Customer>
    {
        /// <summary>
        /// allowAdd defaults to true, so callers must pass false to turn adding off.
        /// </summary>
        public LinkCustomersViewModel(string headerText, string pageCopy, string completeCommandCopy, string addCopy,
            string unlinkedHeader, string availableHeader, IEnumerable<Customer> unlinkedEntities,
            IEnumerable<Customer> availableEntities, IWorkflowManager workflowManager, 
            IValidator<AddEntityRequest> addEntityRequestValidator, ILogManager logManager, bool allowAdd = true)
            : base(headerText, pageCopy, completeCommandCopy, addCopy, unlinkedHeader, availableHeader, unlinkedEntities, 
              availableEntities, workflowManager, addEntityRequestValidator, logManager, allowAdd, true, true)
        {
        }
    }
}
