/*
 * Last step of receiving invoices down. It lists the receive results in a fixed order and finishes
 * the workflow with Complete, or Cancelled on cancel, and completion is never blocked.
 */
namespace Melvivex.Shadow.Client.Invoices.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;

    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.Invoices.Properties;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;
    using Melvivex.Shadow.Domain.Sync;

    public class InvoicesDownResultsViewModel : AsyncViewModel<WorkflowStatus>
    {
        public InvoicesDownResultsViewModel(
            IEnumerable<ReceiveInvoiceResult> receiveInvoiceResult,
            IWorkflowManager workflowManager,
            ILogManager logManager)
            : base(workflowManager, logManager)
        {
            // Null results are rejected. The ordering below is deferred, so it is recomputed from
            // the source sequence on each enumeration.
            receiveInvoiceResult.RequireNotNull("receiveInvoiceResult");

            // Highest ReceiveStatus first, then by customer job name, then by invoice number
            // within a status.
            ReceiveInvoiceResults =
                receiveInvoiceResult.OrderByDescending(x => x.ReceiveStatus)
                    .ThenBy(x => x.CustomerJobName)
                    .ThenBy(x => x.InvoiceNumber);
        }

        public string HeaderText { get { return Resources.InvoiceDownResultsHeader; } }

        public IEnumerable<ReceiveInvoiceResult> ReceiveInvoiceResults { get; private set; }

        protected override bool CanComplete() { return true; }

        protected override WorkflowStatus OnComplete() { return WorkflowStatus.Complete; }

        protected override WorkflowStatus OnCancel() { return WorkflowStatus.Cancelled; }
    }
}
