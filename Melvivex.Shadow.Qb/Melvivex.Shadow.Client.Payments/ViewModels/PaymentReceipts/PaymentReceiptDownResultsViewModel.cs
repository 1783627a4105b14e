/*
 * Shows one payment receipt's outcome in a results list: success flag, failure message and a
 * toggle for showing its remittance lines.
 */
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.ViewModels.PaymentReceipts
{
    public class PaymentReceiptDownResultsViewModel : ObservableObject
    {
        private bool _isRemittanceVisible;

        public PaymentReceiptDownResultsViewModel()
        {
            ToggleRemittanceCommand = new RelayCommand(OnToggleRemittance);
        }

        public PaymentReceipt PaymentReceipt { get; set; }

        public bool IsRemittancePresent
        {
            // Null-safe: false when no receipt is set, when Remittance is null or when it has no
            // entries.
            get { return PaymentReceipt != null && PaymentReceipt.Remittance != null && (PaymentReceipt.Remittance.Any()); }
        }

        public ICommand ToggleRemittanceCommand { get; private set; }

        public bool IsRemittanceVisible
        {
            get
            {
                return _isRemittanceVisible;
            }
            set
            {
                // Returns early on an unchanged value so no redundant change notification is
                // raised.
                if (_isRemittanceVisible == value)
                {
                    return;
                }

                _isRemittanceVisible = value;
                RaisePropertyChanged(() => IsRemittanceVisible);
            }
        }

        public bool IsSuccess
        {
            // Unlike IsRemittancePresent, this reads PaymentReceipt directly, so a receipt must be
            // set before it is read.
            get { return PaymentReceipt.ResultStatus == ResultsStatusEnum.Success; }
        }

        public string FailureReason
        {
            // Returns the receipt's message whatever its status, so the view decides when to show
            // it.
            get { return PaymentReceipt.ResultMessage; }
        }

        private void OnToggleRemittance()
        {
            IsRemittanceVisible = !IsRemittanceVisible;
        }
    }
}
