/*
 * Customer version of the filter selection view, supplying the customer header text and the name
 * column title; all selection and completion behavior comes from the base class.
 */
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.FilterEntities.ViewModels
{
    public class CustomerFilterSelectionViewModel : FilterSelectionViewModel<Customer>
    {
        public CustomerFilterSelectionViewModel(IWorkflowManager workflowManager, ILogManager logManager, Customer[] entities)
            : base(workflowManager, logManager, entities)
        {
        }

        /// <summary>
        /// The resource format string receives "customers" as its first argument.
        /// </summary>
        public override string HeaderText { get { return string.Format(Properties.Resources.FilterSelectionHeader, "customers"); } }
        public override string NameColumnHeaderText { get { return "Customer Name"; } }
    }
}
