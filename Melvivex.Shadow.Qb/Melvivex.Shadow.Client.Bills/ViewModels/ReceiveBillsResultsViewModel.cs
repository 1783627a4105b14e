/*
 * Shows the outcome of receiving bills as a list. Completion is always allowed, and completing or
 * cancelling both return an empty result.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Bills.ViewModels
{
    public class ReceiveBillsResultsViewModel : AsyncViewModel<EmptyWorkflowResult>
    {
        public ReceiveBillsResultsViewModel(IEnumerable<ReceiveBillResult> receiveBillResult, IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            receiveBillResult.RequireNotNull(nameof(receiveBillResult));
            // Ordered by ReceiveStatus descending by its enum value, then by vendor and invoice
            // number. The ordering is deferred, so it reruns over the passed sequence on each
            // enumeration instead of working on a snapshot.
            ReceiveBillResults = receiveBillResult.OrderByDescending(x => x.ReceiveStatus).ThenBy(x => x.VendorName).ThenBy(x => x.InvoiceNumber);
        }

        public IEnumerable<ReceiveBillResult> ReceiveBillResults { get; private set; }

        protected override bool CanComplete()
        {
            return true;
        }

        protected override EmptyWorkflowResult OnComplete()
        {
            return new EmptyWorkflowResult();
        }

        protected override EmptyWorkflowResult OnCancel()
        {
            return new EmptyWorkflowResult();
        }
    }
}
