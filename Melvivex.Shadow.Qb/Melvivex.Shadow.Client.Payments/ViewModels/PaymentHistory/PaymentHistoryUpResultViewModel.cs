/*
 * Holds one payment for the results list and lets the view show or hide its remittances through a
 * toggle command.
 */
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.ViewModels.PaymentHistory
{
    public class PaymentHistoryUpResultViewModel : ObservableObject
    {
        private bool _isRemittanceVisible;

        public PaymentHistoryUpResultViewModel()
        {
            ToggleRemittanceCommand = new RelayCommand(OnToggleRemittance);
        }

        public Payment PaymentHistory { get; set; }

        public bool IsRemittancePresent
        {
            // Null-safe: this is false when no payment is set, when Remittances is null or when it
            // is empty, so the view can bind to it before PaymentHistory is assigned.
            get { return this.PaymentHistory != null && this.PaymentHistory.Remittances != null && (this.PaymentHistory.Remittances.Any()); }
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
                // Change notification is raised only when the value actually changes, so setting
                // the current value again does not refresh the bindings.
                if (_isRemittanceVisible != value)
                {
                    _isRemittanceVisible = value;
                    RaisePropertyChanged(() => IsRemittanceVisible);
                }
            }
        }

        private void OnToggleRemittance()
        {
            // Each run of the command flips visibility through the property setter, so bindings
            // are notified.
            IsRemittanceVisible = !IsRemittanceVisible;
        }
    }
}
