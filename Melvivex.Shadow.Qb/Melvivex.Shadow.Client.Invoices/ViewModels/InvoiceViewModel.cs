/*
 * Wraps one Invoice for a selection list. Most members read straight through to the invoice, while
 * Selected lives only in this wrapper and raises change notification. IsExcluded and the explicit
 * IValidated members write back to the invoice. The public IsValid and AlertMessage are read-only
 * and raise no notifications, so a view sees validation changes only when it reads them again.
 */
namespace Melvivex.Shadow.Client.Invoices.ViewModels
{
    using System;
    using System.ComponentModel;

    using GalaSoft.MvvmLight;
    using Melvivex.Shadow.Client.StringResources.Properties;
    using Melvivex.Shadow.Domain.Sync;

    public class InvoiceViewModel : ObservableObject, IExcludableDocument, IValidated
    {
        #region Fields

        /// <summary>
        /// A new wrapper starts unselected, and selection is never stored on the Invoice.
        /// </summary>
        private bool _selected;

        #endregion

        public InvoiceViewModel(Invoice invoice)
        {
            Invoice = invoice;
        }

        public string InvoiceNumber { get { return Invoice.InvoiceNumber; } }

        public string CustomerName { get { return Invoice.Customer.DisplayName; } }

        public decimal Amount { get { return Invoice.TotalAmount; } }

        public string TotalAmountDisplayText
        {
            get
            {
                // A void invoice shows the resource text instead of its amount. Otherwise "C"
                // formats with the current culture, e.g. 1234.5 shows as $1,234.50 under en-US.
                return Invoice.IsVoid ? PublicResources.IsVoidAmountText : Amount.ToString("C");
            }
        }

        public string TotalAmountDisplayColor
        {
            get
            {
                // The display color follows the same void test, so the text and its color always
                // agree.
                return Invoice.IsVoid ? PublicResources.IsVoidAmountTextColor : PublicResources.IsNotVoidAmountTextColor;
            }
        }

        public DateTime CreatedDate { get { return Invoice.DocumentDate; } }

        public DateTime DueDate { get { return Invoice.DueDate; } }

        public Invoice Invoice { get; }

        public bool HasAlert { get { return !string.IsNullOrEmpty(AlertMessage); } }

        public string AlertMessage { get { return Invoice.AlertMessage; } }

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // PropertyChanged is raised on every set, even when the value is unchanged.
                _selected = value;
                RaisePropertyChanged(() => Selected);
            }
        }

        public bool IsValid { get { return Invoice.IsValid; } }

        /// <summary>
        /// Plain auto-property with no change notification, and nothing in this class assigns it.
        /// </summary>
        public bool CanSend { get; set; }

        public CustomerJob CustomerJob => Invoice.CustomerJob;

        #region Explicit IExcludableDocument implementation

        #region Explicit DocumentBase implementation

        public string ClientReferenceId { get { return Invoice.ClientReferenceId; } }
        public Guid Id { get { return Invoice.Id; } }
        public DateTime DocumentDate { get { return Invoice.DocumentDate; } }

        #endregion
        #region Explicit IExcludableDocument implementation

        public bool IsExcluded
        {
            get { return Invoice.IsExcluded; }
            set { Invoice.IsExcluded = value; }
        }

        public bool IsTradingPartnerExcluded => Invoice.IsTradingPartnerExcluded;

        #endregion

        #region Explicit IValidated implementation

        /// <summary>
        /// Explicit implementations let code holding an IValidated set IsValid and AlertMessage on
        /// the invoice, while the public members stay read-only.
        /// </summary>
        bool IValidated.IsValid
        {
            get { return Invoice.IsValid; }
            set { Invoice.IsValid = value; }
        }

        string IValidated.AlertMessage
        {
            get { return Invoice.AlertMessage; }
            set { Invoice.AlertMessage = value; }
        }
        #endregion

        #endregion
    }
}
