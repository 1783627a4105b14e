namespace Melvivex.Shadow.Client.Invoices.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;

    using Melvivex.Shadow.Client.Integration.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Client.Invoices.Domain;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    /// <summary>
    /// Final results page of sending invoices up; completing or cancelling only closes the workflow.
    /// </summary>
    public class InvoicesUpResultsViewModel : AsyncViewModel
    {
        public InvoicesUpResultsViewModel(
            IEnumerable<SendInvoiceResult> sendInvoiceResults,
            IWorkflowManager workflowManager,
            ILogManager logManager)
            : base(workflowManager, logManager)
        {
            sendInvoiceResults.RequireNotNull("sendInvoiceResults");

            // Failures first, then by job name and invoice number.
            SendInvoiceResults = sendInvoiceResults.OrderBy(x => x.Succeeded)
                .ThenBy(x => x.CustomerJobName)
                .ThenBy(x => x.InvoiceNumber)
                .ToArray();
        }

        public IEnumerable<SendInvoiceResult> SendInvoiceResults { get; private set; }
    }
}
