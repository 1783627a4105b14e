/*
 * Presents one sent payment in a results list, exposing its remittances and a command that toggles
 * whether they are shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class SendPaymentResultViewModel : ObservableObject
    {
        private readonly Payment _payment;
        private bool _isRemittanceVisible;

        public SendPaymentResultViewModel(Payment payment)
        {
            // A null payment fails here, so Payment is never null afterwards.
            payment.RequireNotNull("payment");

            _payment = payment;
            ToggleRemittanceCommand = new RelayCommand(OnToggleRemittance);
            // Select(x => x) is lazy and reads Remittances again on each enumeration. Remittances
            // must not be null here, or Select throws at construction.
            PaymentRemittance = payment.Remittances.Select(x => x);
        }

        public Payment Payment
        {
            get { return _payment; }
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
                if (_isRemittanceVisible != value)
                {
                    _isRemittanceVisible = value;
                    RaisePropertyChanged(() => IsRemittanceVisible);
                }
            }
        }

        public bool IsRemittancePresent
        {
            // There is no null check, so a payment whose Remittances is null throws when this is
            // read, unlike the null-safe versions elsewhere.
            get { return Payment.Remittances.Any(); }
        }

        public void OnToggleRemittance()
        {
            // Goes through the setter, so the view gets a change notification only when the flag
            // flips.
            IsRemittanceVisible = !IsRemittanceVisible;
        }

        public IEnumerable<Remittance> PaymentRemittance { get; private set; }
    }
}
