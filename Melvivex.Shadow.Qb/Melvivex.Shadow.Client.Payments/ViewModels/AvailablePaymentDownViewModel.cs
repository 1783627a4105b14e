/*
 * Presents one downloaded payment for selection in a list, with a remittance section that the user
 * can expand or collapse through a command bound to the view. Selection and remittance visibility
 * live in this view model; the payment itself is only read.
 */
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class AvailablePaymentDownViewModel : ObservableObject
    {
        private readonly Payment _payment;
        private bool _isSelected;
        private bool _isRemittanceVisible;

        public AvailablePaymentDownViewModel(Payment payment)
        {
            // Guards against a null payment before it is stored, so later reads of
            // Payment.Remittances have a target.
            payment.RequireNotNull("payment");

            _payment = payment;
            ToggleRemittanceCommand = new RelayCommand(OnToggleRemittance);
        }

        public Payment Payment
        {
            get { return _payment; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // No equality check here: every set raises a change notification, even when the
                // value is unchanged.
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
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
                if (_isRemittanceVisible == value)
                {
                    return;
                }

                _isRemittanceVisible = value;
                RaisePropertyChanged(() => IsRemittanceVisible);
            }
        }

        public bool IsRemittancePresent
        {
            get
            {
                // Read fresh on each access and never announced through a change notification.
                return Payment.Remittances.Any();
            }
        }

        public void OnToggleRemittance()
        {
            IsRemittanceVisible = ! IsRemittanceVisible;
        }
    }
}
