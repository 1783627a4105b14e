/*
 * Wraps a payment for review before it is written, letting the user choose a GL account or credit
 * card account and exclude the payment. Changing an account reruns the payment validator and
 * announces the resulting validity and alert text, which are stored on the payment itself.
 */
using GalaSoft.MvvmLight;
using System;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Validators.Payments;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class PaymentDownViewModel : ObservableObject, IExcludableDocument, IValidated
    {
        private readonly Payment _payment;
        private readonly PaymentDownValidator _validator;

        public PaymentDownViewModel(Payment payment, PaymentDownValidator paymentDownValidator)
        {
            // Neither argument is checked here; the validator is only used when an account setter
            // changes a value.
            _payment = payment;
            _validator = paymentDownValidator;
        }

        public Payment Payment
        {
            get
            {
                return _payment;
            }
        }

        public GlAccount GlAccount
        {
            get
            {
                return Payment.GlAccount;
            }
            set
            {
                // An unchanged value returns early, so validation is not rerun.
                if (Payment.GlAccount == value)
                {
                    return;
                }

                Payment.GlAccount = value;
                // Validation runs after the assignment so it sees the new account, and IsValid and
                // AlertMessage are raised because the validator may have changed them; no
                // notification is raised for GlAccount itself.
                Payment.ValidateEntityWithAlerts(_validator);
                RaisePropertyChanged(() => IsValid);
                RaisePropertyChanged(() => AlertMessage);
            }
        }

        public CreditCardAccount CreditCardAccount
        {
            get
            {
                return Payment.CreditCardAccount;
            }
            set
            {
                // Null is ignored, so a chosen credit card account cannot be cleared through this
                // setter.
                if (Payment.CreditCardAccount == value || value == null)
                {
                    return;
                }

                Payment.CreditCardAccount = value;
                Payment.ValidateEntityWithAlerts(_validator);
                // Unlike the GL account setter, this also raises Payment so bindings through the
                // payment refresh.
                RaisePropertyChanged(() => Payment);
                RaisePropertyChanged(() => IsValid);
                RaisePropertyChanged(() => AlertMessage);
            }
        }

        public bool IsValid
        {
            get
            {
                return Payment.IsValid;
            }
            set
            {
                // The guarded setters in this class raise notifications only on real changes.
                if (Payment.IsValid == value)
                {
                    return;
                }

                Payment.IsValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }

        public string AlertMessage
        {
            get
            {
                return Payment.AlertMessage;
            }
            set
            {
                if (Payment.AlertMessage == value)
                {
                    return;
                }

                Payment.AlertMessage = value;
                RaisePropertyChanged(() => AlertMessage);
            }
        }

        public string ClientReferenceId
        {
            get
            {
                return Payment.ClientReferenceId;
            }
        }

        public Guid Id
        {
            get
            {
                return Payment.Id;
            }
        }

        public DateTime DocumentDate
        {
            get
            {
                return Payment.DocumentDate;
            }
        }

        public bool IsExcluded
        {
            get
            {
                return Payment.IsExcluded;
            }
            set
            {
                if (Payment.IsExcluded == value)
                {
                    return;
                }

                Payment.IsExcluded = value;
                RaisePropertyChanged(() => IsExcluded);
            }
        }

        public bool IsTradingPartnerExcluded
        {
            get
            {
                // The only member that tolerates a missing payment, returning false instead of
                // throwing.
                return _payment?.IsTradingPartnerExcluded ?? false;
            }
        }
    }
}
