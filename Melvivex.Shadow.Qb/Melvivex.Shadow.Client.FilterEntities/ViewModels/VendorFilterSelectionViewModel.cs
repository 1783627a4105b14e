/*
 * Vendor version of the filter selection view, supplying the vendor header text and the name
 * column title; all selection and completion behavior comes from the base class.
 */
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.FilterEntities.ViewModels
{
    public class VendorFilterSelectionViewModel : FilterSelectionViewModel<Vendor>
    {
        public VendorFilterSelectionViewModel(IWorkflowManager workflowManager, ILogManager logManager, Vendor[] entities)
            : base(workflowManager, logManager, entities)
        {
        }

        /// <summary>
        /// The resource format string receives "vendors" as its first argument.
        /// </summary>
        public override string HeaderText { get { return string.Format(Properties.Resources.FilterSelectionHeader, "vendors"); } }
        public override string NameColumnHeaderText { get { return "Vendor Name"; } }
    }
}
