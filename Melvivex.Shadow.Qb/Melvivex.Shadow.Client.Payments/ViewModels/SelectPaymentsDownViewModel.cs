/*
 * A date-picker selection view model over payments coming down, shown as payment view models. It
 * also carries the general-ledger and credit-card account lists for the view.
 */
using System;
using System.Linq;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Sync.Validators.Payments;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class SelectPaymentsDownViewModel : DatePickerSelectionViewModel<PaymentDownViewModel>
    {
        private readonly GlAccount[] _glAccounts;
        private readonly CreditCardAccount[] _creditCardAccounts;

        /// <summary>
        /// Payments are sorted by vendor display name and then check number, so each payment needs
        /// a non-null Vendor. Each is wrapped in a PaymentDownViewModel that shares the one
        /// validator instance. Eligibility needs a non-null, non-empty remittance collection, and
        /// the last argument gives the base class the item word.
        /// </summary>
        public SelectPaymentsDownViewModel(Payment[] availablePayments, string headerText, string buttonText, IWorkflowManager workflowManager, ILogManager logManager, int maxDocumentAgeDays, DateTime? lastSyncDate, Func<int, IUserSettings> setValue, IDocumentExclusionService documentExclusionService, GlAccount[] glAccounts, CreditCardAccount[] creditCardAccounts, IUserSettings userSettings, PaymentDownValidator paymentDownValidator)
            : base(availablePayments.OrderBy(x => x.Vendor.DisplayName).ThenBy(x => x.CheckNumber).Select(x => new PaymentDownViewModel(x, paymentDownValidator)).ToArray(), headerText, buttonText, arg => arg.Payment.Remittances != null && arg.Payment.Remittances.Any(), workflowManager, logManager, maxDocumentAgeDays, lastSyncDate, setValue, documentExclusionService, arg => false, userSettings, "payment")
        {
            // Both account arrays are stored as given without checks, so a null array reaches the
            // view as null.
            _glAccounts = glAccounts;
            _creditCardAccounts = creditCardAccounts;
        }

        public GlAccount[] GlAccounts
        {
            get { return _glAccounts; }
        }

        public CreditCardAccount[] CreditCardAccounts
        {
            get { return _creditCardAccounts; }
        }
    }
}
