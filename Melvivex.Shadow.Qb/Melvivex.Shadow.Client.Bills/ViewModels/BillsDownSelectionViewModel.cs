/*
 * Holds the BillDownViewModel rows to choose from, together with the lookup lists used for each
 * expense line: package items, GL accounts and package classes. The rows, two bill predicates and
 * the settings and exclusion services go to the DatePickerSelectionViewModel base. This class adds
 * only the lookup lists and copy text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.Bills.Properties;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Bills.ViewModels
{
    public class BillsDownSelectionViewModel : DatePickerSelectionViewModel<BillDownViewModel>
    {
        private readonly PackageItem[] _packageItems;
        private readonly GlAccount[] _glAccounts;
        private readonly PackageClass[] _packageClasses;

        /// <summary>
        /// Orders rows by vendor display name, then by invoice number. Null-conditional access
        /// makes a missing bill or vendor sort first instead of throwing. The first predicate is
        /// true when a bill has at least one expense line; the second is true when any line reports
        /// IsValid false.
        /// </summary>
        public BillsDownSelectionViewModel(
            IEnumerable<BillDownViewModel> bills,
            PackageItem[] items,
            GlAccount[] accounts,
            PackageClass[] packageClasses,
            IWorkflowManager workflowManager,
            string headerText,
            string buttonText,
            ILogManager logManager,
            int maxDocumentAgeDays,
            DateTime? lastSyncDate,
            Func<int, IUserSettings> setValue,
            IDocumentExclusionService documentExclusionService,
            IUserSettings userSettings)
            : base(
                   bills.OrderBy(x => x.Bill?.Vendor?.DisplayName).ThenBy(x => x.Bill?.InvoiceNumber).ToArray(),
                   headerText,
                   buttonText,
                   arg => arg.Bill.ExpenseLines != null && arg.Bill.ExpenseLines.Any(),
                   workflowManager,
                   logManager,
                   maxDocumentAgeDays,
                   lastSyncDate,
                   setValue,
                   documentExclusionService,
                   arg => arg.Bill.ExpenseLines.Any(x => !x.IsValid),
                   userSettings,
                   "bill"
                   )
        {
            _packageItems = items;
            _glAccounts = accounts;
            _packageClasses = packageClasses;
        }

        public PackageItem[] DistributionItems => _packageItems;

        public GlAccount[] Accounts => _glAccounts;

        public PackageClass[] PackageClasses => _packageClasses;

        /// <summary>
        /// False for both a null and an empty array.
        /// </summary>
        public bool PackageClassesExist => PackageClasses != null && PackageClasses.Any();

        public string ExpenseLineResolutionText => Resources.ExpenseLineResolutionCopy;
    }
}
