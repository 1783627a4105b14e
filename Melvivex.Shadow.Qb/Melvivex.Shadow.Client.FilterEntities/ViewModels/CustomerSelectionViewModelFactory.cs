/*
 * Builds customer filter selection view models, passing its stored workflow and log managers to
 * each one so that callers only have to supply the customer array.
 */
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.FilterEntities.ViewModels
{
    public class CustomerSelectionViewModelFactory : ICustomerSelectionViewModelFactory
    {
        private readonly IWorkflowManager _workflowManager;
        private readonly ILogManager _logManager;

        public CustomerSelectionViewModelFactory(IWorkflowManager workflowManager, ILogManager logManager)
        {
            _workflowManager = workflowManager;
            _logManager = logManager;
        }

        /// <summary>
        /// A new view model is returned on each call, wrapping the given array directly.
        /// </summary>
        public FilterSelectionViewModel<Customer> MakeFilterSelectionViewModel(Customer[] entities)
        {
            return new CustomerFilterSelectionViewModel(_workflowManager, _logManager, entities);
        }
    }
}
