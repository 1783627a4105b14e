/*
 * Lists bills to pick from, wrapping each in a BillViewModel and passing them to the
 * DatePickerSelectionViewModel base with the workflow, logging, date and exclusion settings.
 */
using System;
using System.Linq;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Bills.ViewModels
{
    public class BillsUpSelectionViewModel : DatePickerSelectionViewModel<BillViewModel>
    {
        /// <summary>
        /// Sorts by vendor display name, then by invoice number. Vendor is read without a null
        /// check, and ToArray runs the sort here, so each bill must carry a vendor or construction
        /// throws.
        /// </summary>
        public BillsUpSelectionViewModel(
            Melvivex.Shadow.Domain.Sync.Bill[] bills,
            string headerText,
            string buttonText,
            IWorkflowManager workflowManager,
            ILogManager logManager,
            int maxDocumentAgeDays,
            DateTime? lastSyncDate,
            Func<int, IUserSettings> setValue,
            IDocumentExclusionService documentExclusionService,
            IUserSettings userSettings)
            : base(
                   bills.Select(x => new BillViewModel(x)).OrderBy(x => x.Bill.Vendor.DisplayName).ThenBy(x => x.InvoiceNumber).ToArray(),
                   headerText,
                   buttonText,
                   workflowManager,
                    logManager,
                    maxDocumentAgeDays,
                    lastSyncDate,
                    setValue,
                    documentExclusionService,
                    userSettings,
                    "bill")
        { }
    }
}
