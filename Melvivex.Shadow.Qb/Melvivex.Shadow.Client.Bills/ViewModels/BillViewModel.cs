/*
 * Presents a Bill as a row in a selection list, adding a Selected flag and formatted amount text.
 * Most properties read through to the bill. The IValidated members are implemented explicitly, so
 * callers holding the interface can set IsValid and AlertMessage while the public class members
 * stay read-only.
 */
using System;
using GalaSoft.MvvmLight;
using Melvivex.Shadow.Client.StringResources.Properties;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.ViewModels
{
    public class BillViewModel : ObservableObject, IExcludableDocument, IValidated
    {
        private bool _selected;

        public BillViewModel(Bill bill)
        {
            Bill = bill;
        }

        public string InvoiceNumber => Bill.InvoiceNumber;
        public string VendorName => Bill.Vendor.DisplayName;
        public decimal TotalAmount => Bill.TotalAmount;
        public DateTime CreatedDate => Bill.DocumentDate;
        public DateTime DueDate => Bill.DueDate;
        public bool IsValid => Bill.IsValid;

        public Bill Bill { get; }

        public string TotalAmountDisplayText
        {
            // Void bills show the resource text instead of a number. Other bills show BalanceDue,
            // not TotalAmount, formatted as currency in the current culture.
            get { return Bill.IsVoid ? PublicResources.IsVoidAmountText : Bill.BalanceDue.ToString("C"); }
        }

        public string TotalAmountDisplayColor
        {
            // Both branches reduce to one choice: the void color when IsVoid is true, otherwise
            // the not-void color.
            get { return Bill.IsVoid ? Bill.IsVoid ? PublicResources.IsVoidAmountTextColor : PublicResources.IsNotVoidAmountTextColor : PublicResources.IsNotVoidAmountTextColor; }
        }

        public string AlertMessage => Bill.AlertMessage;

        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                RaisePropertyChanged(() => Selected);
            }
        }

        #region excludable

        public string ClientReferenceId => Bill.ClientReferenceId;
        public Guid Id => Bill.Id;
        public DateTime DocumentDate => Bill.DocumentDate;

        public bool IsExcluded
        {
            get
            {
                return Bill.IsExcluded;
            }

            // Writes straight to the bill and raises no PropertyChanged.
            set
            {
                Bill.IsExcluded = value;
            }
        }

        public bool IsTradingPartnerExcluded => Bill.IsTradingPartnerExcluded;

        #endregion excludable

        #region validated

        bool IValidated.IsValid
        {
            get { return Bill.IsValid; }
            set { Bill.IsValid = value; }
        }

        string IValidated.AlertMessage
        {
            get { return Bill.AlertMessage; }
            set { Bill.AlertMessage = value; }
        }

        #endregion validated
    }
}
