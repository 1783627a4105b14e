/*
 * Lets the user pick which payments workflow to run and returns the choice as the step's result.
 * Each of the three commands records a workflow type and then triggers completion; cancelling
 * yields None.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Properties;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class PaymentDirectionSelectionViewModel : AsyncViewModel<PaymentsWorkflowType>
    {
        private PaymentsWorkflowType _workflowType;

        public PaymentDirectionSelectionViewModel(IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            SelectPaymentsUpCommand = new RelayCommand(OnSelectPaymentsUp);
            SelectPaymentsDownCommand = new RelayCommand(OnSelectPaymentsDown);
            SelectPaymentHistoriesUpCommand = new RelayCommand(OnSelectPaymentHistoriesUp);
        }

        public ICommand SelectPaymentsUpCommand { get; private set; }
        public ICommand SelectPaymentsDownCommand { get; private set; }
        public ICommand SelectPaymentHistoriesUpCommand { get; private set; }

        public static string HeaderText
        {
            get
            {
                return Resources.PaymentDirectionSelectionHeader;
            }
        }

        public void OnSelectPaymentsUp()
        {
            // The type is stored before CompleteCommand executes, since OnComplete returns this
            // field; reversing the two lines could report the previously stored choice.
            _workflowType = PaymentsWorkflowType.SendPayments;
            CompleteCommand.Execute(null);
        }

        public void OnSelectPaymentsDown()
        {
            _workflowType = PaymentsWorkflowType.PaymentHistoryDown;
            CompleteCommand.Execute(null);
        }

        public void OnSelectPaymentHistoriesUp()
        {
            _workflowType = PaymentsWorkflowType.PaymentHistoryUp;
            CompleteCommand.Execute(null);
        }

        protected override bool CanComplete()
        {
            // Completion is always allowed, since a choice is made in the same action that
            // completes the step.
            return true;
        }

        protected override PaymentsWorkflowType OnComplete()
        {
            // Before any command runs, the field holds the enum's default value.
            return _workflowType;
        }

        protected override PaymentsWorkflowType OnCancel()
        {
            // Cancelling reports None regardless of any choice stored earlier.
            return PaymentsWorkflowType.None;
        }
    }
}
