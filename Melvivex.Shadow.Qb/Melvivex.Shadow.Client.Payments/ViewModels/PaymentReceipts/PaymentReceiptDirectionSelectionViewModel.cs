/*
 * Lets the user choose whether payment receipts move up or down and returns that choice as the
 * result of this async view model. Each of the two commands records a direction and then runs the
 * complete command. Cancelling yields None rather than a direction.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Payments.Properties;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts
{
    public class PaymentReceiptDirectionSelectionViewModel : AsyncViewModel<PaymentReceiptsWorkflowType>
    {
        /// <summary>
        /// Stays at the enum's default until a direction command runs, and it is what OnComplete
        /// returns.
        /// </summary>
        private PaymentReceiptsWorkflowType _workflowType;

        public PaymentReceiptDirectionSelectionViewModel(IWorkflowManager workflowManager, ILogManager logManager) : base(workflowManager, logManager)
        {
            SelectPaymentsUpCommand = new RelayCommand(OnPaymentReceiptUp);
            SelectPaymentsDownCommand = new RelayCommand(OnPaymentReceiptDown);
        }

        public ICommand SelectPaymentsUpCommand { get; private set; }

        public ICommand SelectPaymentsDownCommand { get; private set; }

        public static string HeaderText
        {
            get { return Resources.PaymentDirectionSelectionHeader; }
        }

        public void OnPaymentReceiptUp()
        {
            // OnComplete returns whatever this field holds, so the direction is stored before
            // completion is triggered.
            _workflowType = PaymentReceiptsWorkflowType.PaymentReceiptUp;
            CompleteCommand.Execute(null);
        }

        public void OnPaymentReceiptDown()
        {
            _workflowType = PaymentReceiptsWorkflowType.PaymentReceiptDown;
            CompleteCommand.Execute(null);
        }

        /// <summary>
        /// Completion is always allowed, because the direction is chosen by the same action that
        /// completes.
        /// </summary>
        protected override bool CanComplete()
        {
            return true;
        }

        protected override PaymentReceiptsWorkflowType OnComplete()
        {
            return _workflowType;
        }

        /// <summary>
        /// Cancelling reports None no matter which direction was stored earlier.
        /// </summary>
        protected override PaymentReceiptsWorkflowType OnCancel()
        {
            return PaymentReceiptsWorkflowType.None;
        }
    }
}
