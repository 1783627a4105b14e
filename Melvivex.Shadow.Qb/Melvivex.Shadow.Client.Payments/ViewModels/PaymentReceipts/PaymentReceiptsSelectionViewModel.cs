/*
 * A date-picker selection view model over payment receipts that adds eligibility text and an
 * empty-list message to the base class. It sorts the receipts before handing them to the base.
 */
using System;
using System.Linq;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts
{
    public class PaymentReceiptsSelectionViewModel : DatePickerSelectionViewModel<PaymentReceipt>
    {
        private string _eligibilityText;
        private readonly string _noReceiptsEligibleText;

        /// <summary>
        /// Receipts are sorted by customer-job name, then by reference number. A null job gives a
        /// null key, and the default string comparer places nulls first. The eligibility predicate
        /// is true only for receipts with a non-empty Remittance array. The last argument gives the
        /// base class the item word.
        /// </summary>
        public PaymentReceiptsSelectionViewModel(PaymentReceipt[] paymentReceipts, string headerText, string buttonText, string eligibilityText, IWorkflowManager workflowManager, ILogManager logManager, int maxDocumentAgeDays, DateTime? lastSyncDate, Func<int, IUserSettings> setValue, IDocumentExclusionService documentExclusionService, string noReceiptsEligibleText, IUserSettings userSettings) : base(paymentReceipts.OrderBy(x => x.CustomerJob == null ? null : x.CustomerJob.Name).ThenBy(x => x.ReferenceNumber).ToArray(), headerText, buttonText, arg => arg.Remittance != null && arg.Remittance.Length > 0, workflowManager, logManager, maxDocumentAgeDays, lastSyncDate, setValue, documentExclusionService, arg => false, userSettings, "receipt")
        {
            // Both texts are set once here, and the view only reads them.
            _eligibilityText = eligibilityText;
            _noReceiptsEligibleText = noReceiptsEligibleText;
        }

        public string NoReceiptsEligibleText
        {
            get { return _noReceiptsEligibleText; }
        }

        public string EligibilityText
        {
            get { return _eligibilityText; }
        }
    }
}
