/*
 * Shows the outcome of pushing bills as a list. Completion is always allowed, and completing or
 * cancelling both end the workflow step with an empty result.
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
    public class PushBillsResultsViewModel : AsyncViewModel<EmptyWorkflowResult>
    {
        public PushBillsResultsViewModel(IEnumerable<PushBillResult> pushBillResult, IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            pushBillResult.RequireNotNull(nameof(pushBillResult));
            // Sorted by SendStatus descending, then by vendor and invoice number. The LINQ
            // ordering is deferred, so it runs again over the passed sequence each time the list
            // is enumerated.
            PushBillResults = pushBillResult.OrderByDescending(x => x.SendStatus).ThenBy(x => x.VendorName).ThenBy(x => x.InvoiceNumber);
        }

        public IEnumerable<PushBillResult> PushBillResults { get; private set; }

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
