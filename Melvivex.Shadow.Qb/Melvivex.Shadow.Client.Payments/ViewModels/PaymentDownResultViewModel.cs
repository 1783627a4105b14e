/*
 * Shows the outcome of receiving one payment: whether it succeeded, the failure message, and an
 * expandable list of per-invoice remittance results built from the received payment.
 * RemittanceResult is a read-only wrapper over one remittance used for those rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Client.Payments.Domain;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class PaymentDownResultViewModel : ObservableObject
    {
        private readonly PaymentDownResult _payment;
        private bool _isRemittanceVisible;

        public PaymentDownResultViewModel(PaymentDownResult payment)
        {
            payment.RequireNotNull("payment");

            _payment = payment;
            ToggleRemittanceCommand = new RelayCommand(OnToggleRemittance);

            // ToList takes a snapshot at construction, so remittances added to the payment later
            // do not appear here, while IsRemittancePresent reads the live collection.
            RemittanceResults = payment.MelvivexPayment.Remittances.Select(x => new RemittanceResult(x)).ToList();
        }

        public PaymentDownResult Payment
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
                // Skips unchanged values so toggling notifies only on a real change.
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
                return Payment.MelvivexPayment.Remittances.Any();
            }
        }

        public void OnToggleRemittance()
        {
            // Goes through the setter, so each toggle raises the visibility notification.
            IsRemittanceVisible = ! IsRemittanceVisible;
        }

        /// <summary>
        /// Only ReceiveStatus.Success counts as success; any other status is treated as not
        /// successful.
        /// </summary>
        public bool IsSuccess => _payment.PaymentStatus == ReceiveStatus.Success;

        public string FailureReason => _payment.PaymentStatusMessage;

        public IEnumerable<RemittanceResult> RemittanceResults { get; private set; }
    }

    public class RemittanceResult
    {
        private readonly Remittance _item;

        public RemittanceResult(Remittance item)
        {
            // Stores the remittance as is; each property reads through to it on access.
            _item = item;
        }

        public string InvoiceNumber => _item.InvoiceNumber;

        public decimal InvoiceAmount => _item.InvoiceAmount;

        public decimal AmountPaid => _item.AmountPaid;

        public decimal Discount => _item.Discount;

        public decimal AmountApplied => _item.AppliedAmount;

        public decimal OpenBalance => _item.OpenBalance;

        public decimal PreviousBalance => _item.PreviousBalance;
    }
}
