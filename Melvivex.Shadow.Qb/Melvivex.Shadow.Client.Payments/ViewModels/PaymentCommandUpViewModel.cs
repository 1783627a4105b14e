/*
 * Wraps a payment for the list of payments to be sent, exposing display-ready text for amount,
 * vendor, bank account and type, a remittance list, and selection, exclusion and validation state.
 * Exclusion and validation values are stored on the underlying Payment rather than in the view
 * model, while selection stays local.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.StringResources.Properties;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class PaymentCommandUpViewModel : ObservableObject, IExcludableDocument, IValidated
    {
        /// <summary>
        /// Read-only pass-through over one remittance for display; it keeps no copy of the values,
        /// so it reflects later changes to the remittance.
        /// </summary>
        public class PaymentRemittanceViewModel {
            public PaymentRemittanceViewModel(Remittance remittance) {
                Remittance = remittance;
            }

            public Remittance Remittance { get; }

            public string InvoiceNumber
            {
                get { return Remittance.InvoiceNumber; }
            }
            public DateTime? InvoiceDate
            {
                get { return Remittance.InvoiceDate; }
            }

            public decimal AmountPaid
            {
                get { return Remittance.AmountPaid; }
            }

            public decimal Discount
            {
                get { return Remittance.Discount; }
            }

            public decimal AppliedAmount
            {
                get { return Remittance.AppliedAmount; }
            }

            public bool IsValid
            {
                get { return Remittance.IsValid; }
            }

            public string AlertMessage
            {
                get { return Remittance.AlertMessage; }
            }
        }

        private bool _selected;

        public PaymentCommandUpViewModel(
            Payment payment)
        {
            payment.RequireNotNull("payment");
            Payment = payment;
            // Select is deferred, so each enumeration of Remittances builds new wrapper objects
            // from the payment's current remittance list.
            Remittances = Payment.Remittances.Select(x => new PaymentRemittanceViewModel(x));
        }

        public Payment Payment { get; }
        public IEnumerable<PaymentRemittanceViewModel> Remittances { get; }

        public Guid Id
        {
            get { return Payment.Id; }
        }

        public string PaymentAmount
        {
            get
            {
                // A void payment shows the resource text in place of a figure; otherwise Amount is
                // formatted with the current culture's defaults.
                return IsVoid ? PublicResources.IsVoidAmountText : Payment.Amount.ToString();
            }
        }

        public string VendorName
        {
            get
            {
                // Null-conditional: a payment with no vendor yields null rather than throwing.
                return Payment.Vendor?.DisplayName;
            }
        }

        public string BankAccount
        {
            get
            {
                return Payment.BankAccount?.DisplayName;
            }
        }

        public string ClientReferenceId
        {
            get
            {
                return Payment.ClientReferenceId;
            }
        }

        public DateTime DocumentDate
        {
            get
            {
                return Payment.DocumentDate;
            }
        }

        public string PaymentType
        {
            get
            {
                return Payment.PaymentType.ToString();
            }
        }

        public bool IsTradingPartnerExcluded
        {
            get
            {
                return Payment.IsTradingPartnerExcluded;
            }
        }

        public bool IsVoid
        {
            get
            {
                return Payment.IsVoid;
            }
        }
        
        public string PaymentAmountDisplayColor
        {
            get
            {
                // Chosen to match PaymentAmount, so a void payment gets both the void text and the
                // void colour.
                return !IsVoid ? PublicResources.IsNotVoidAmountTextColor : PublicResources.IsVoidAmountTextColor;
            }
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // Raises a change notification on every set, including when the value is
                // unchanged.
                _selected = value;
                RaisePropertyChanged(() => Selected);
            }
        }

        public bool IsExcluded {
            get
            {
                return Payment.IsExcluded;
            }
            set
            {
                // Writes straight to the payment without a change notification, so bindings are
                // not told of the new value.
                Payment.IsExcluded = value;
            }
        }

        /// <summary>
        /// Explicit interface members: reachable only through IValidated, and they read and write
        /// the payment's own validity and alert text.
        /// </summary>
        bool IValidated.IsValid
        {
            get
            {
                return Payment.IsValid;
            }
            set
            {
                Payment.IsValid = value;
            }
        }

        string IValidated.AlertMessage
        {
            get
            {
                return Payment.AlertMessage;
            }
            set
            {
                Payment.AlertMessage = value;
            }
        }
    }
}
