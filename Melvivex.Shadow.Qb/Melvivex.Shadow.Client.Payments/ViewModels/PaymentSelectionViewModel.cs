/*
 * Shows a list of payments for the user to pick from, wrapping each Payment in a
 * PaymentCommandUpViewModel, and keeps a summary text of the chosen ones current. The constructor
 * hands the wrapped items, labels and sync settings to the date-picker base class and then builds
 * the first summary through the factory. Each change to an item rebuilds the summary and raises
 * change notices for the two selection flags and the summary. The send command asks for
 * confirmation with the summary text when anything is selected, then runs the base class's
 * CompleteCommand.
 */
using System;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Factories;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Core.Messaging;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class PaymentSelectionViewModel : DatePickerSelectionViewModel<PaymentCommandUpViewModel>
    {
        private PaymentSummary _paymentSummary;
        private readonly PaymentSummaryFactory _paymentSummaryFactory;

        public PaymentSelectionViewModel(Payment[] availablePayments, string headerText, string buttonText,
            IWorkflowManager workflowManager, ILogManager logManager, PaymentSummaryFactory paymentSummaryFactory,
            IDocumentExclusionService documentExclusionService, IUserSettings userSettings, int maxDocumentAgeDays,
            DateTime? lastSyncDate, Func<int, IUserSettings> setValue)
            : base(availablePayments.Select(x => new PaymentCommandUpViewModel(x)).ToArray(), headerText, buttonText,
                workflowManager, logManager, maxDocumentAgeDays, lastSyncDate, setValue, documentExclusionService,
                userSettings, "payment")
        {
            // The factory has to be assigned before UpdatePaymentsSummary runs two lines below,
            // because that method calls it.
            _paymentSummaryFactory = paymentSummaryFactory;
            SendPaymentCommand = new RelayCommand(HandlePayBillsCommand);
            UpdatePaymentsSummary();
        }

        /// <summary>
        /// Seven days back from the current local time, worked out again on every read.
        /// </summary>
        public DateTime OldestPossibleDate { get { return DateTime.Now.ToLocalTime().SubtractDays(7); }}

        #region bind properties

        public ICommand SendPaymentCommand { get; private set; }

        /// <summary>
        /// An item that is selected but not valid does not count as selected here, so with one such
        /// item and nothing else chosen this is still true.
        /// </summary>
        public bool PaymentsAvailableButNotSelected
        {
            get
            {
                return HasItems && !Items.Any(i => i.IsValid && i.Selected);
            }
        }

        public bool PaymentsAreSelected
        {
            get
            {
                return Items.Any(i => i.IsValid && i.Selected);
            }
        }

        public PaymentSummary PaymentSummary { get { return _paymentSummary; } }

        #endregion

        /// <summary>
        /// The summary is rebuilt before the notices are raised, so bindings that read
        /// PaymentSummary after the notice get the new text.
        /// </summary>
        protected override void OnItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnItemChanged(sender, e);

            UpdatePaymentsSummary();

            RaisePropertyChanged(() => PaymentsAreSelected);
            RaisePropertyChanged(() => PaymentsAvailableButNotSelected);
            RaisePropertyChanged(() => PaymentSummary);
        }

        private void UpdatePaymentsSummary()
        {
            _paymentSummary = _paymentSummaryFactory.MakePaymentSummary(Items);
        }

        /// <summary>
        /// Only Selected is checked here, not IsValid, so a selected invalid item still brings up
        /// the prompt. With nothing selected, CompleteCommand runs at once without asking. If the
        /// user cancels, the method returns and nothing completes.
        /// </summary>
        private async void HandlePayBillsCommand()
        {
            if (Items.Any(i => i.Selected))
            {
                bool confirmed = await NotificationManager.ConfirmAsync(new ConfirmMessage(null, PaymentSummary.ToString(), "Send", "Cancel"));
                if (!confirmed)
                {
                    return;
                }
            }

            CompleteCommand.Execute(null);
        }
    }
}
