/*
 * Wraps one InvoiceLineItem for editing. It validates the line with its own
 * InvoiceDownLineItemValidator at construction and again whenever TaxCode or PackageItem changes.
 * Every PropertyChanged this wrapper raises also invokes the owner's callback, which is how
 * InvoiceDownViewModel revalidates the whole invoice after a line edit. Other members read or
 * write through to the line item without validation or notification.
 */
using GalaSoft.MvvmLight;
using System.ComponentModel;
using Melvivex.Shadow.Client.StringResources.Properties;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Validators.Invoices;

namespace Melvivex.Shadow.Client.Invoices.ViewModels
{
    public class LineItemViewModel : ObservableObject, IValidated
    {
        #region Fields

        private readonly InvoiceLineItem _lineItem;
        private readonly InvoiceDownLineItemValidator _validator;

        #endregion

        #region Constructor(s)
        public LineItemViewModel(InvoiceLineItem lineItem, System.Action onPropertyChanged)
        {
            _lineItem = lineItem;
            _validator = new InvoiceDownLineItemValidator();

            // Validation runs at once, so the line item's IsValid and AlertMessage are set before
            // any binding or predicate reads them.
            _lineItem.ValidateEntityWithAlerts(_validator);

            // The callback fires once per raised property, so one TaxCode change invokes it three
            // times. A null callback only fails when the first event is raised.
            PropertyChanged += (sender, args) => onPropertyChanged.Invoke();
        }


        #endregion

        #region Properties

        public string VendorItemNumber { get { return _lineItem.VendorItemNumber; } }

        public TaxCode TaxCode
        {
            get { return _lineItem.TaxCode; }
            set
            {
                // Null and unchanged values are ignored. Validation runs before the notifications
                // so that listeners, including the owner's callback, see the new IsValid and
                // AlertMessage.
                if (value == null || _lineItem.TaxCode == value) return;
                _lineItem.TaxCode = value;
                _lineItem.ValidateEntityWithAlerts(_validator);
                RaisePropertyChanged(() => TaxCode);
                RaisePropertyChanged(() => IsValid);
                RaisePropertyChanged(() => AlertMessage);
            }
        }

        public decimal Quantity { get { return _lineItem.Quantity; } }

        public decimal UnitPrice { get { return _lineItem.UnitPrice; } }

        public decimal TotalAmount { get { return _lineItem.TotalAmount; } }

        /// <summary>
        /// A missing tax amount is shown as 0.
        /// </summary>
        public decimal TaxAmount { get { return _lineItem.TaxAmount ?? 0; } }

        public string Description { get { return _lineItem.Description; } }

        public bool TaxCharged { get { return _lineItem.HasTaxCharged; } }

        public string AlertMessage
        {
            get { return _lineItem.AlertMessage; }
            set { _lineItem.AlertMessage = value; }
        }

        public bool IsValid
        {
            get { return _lineItem.IsValid; }
            set { _lineItem.IsValid = value; }
        }

        /// <summary>
        /// Returns the wrapped instance itself, which is what InvoiceDownViewModel.MakeInvoices
        /// collects.
        /// </summary>
        public InvoiceLineItem LineItem { get { return _lineItem; } }

        public bool RememberDistribution
        {
            get { return _lineItem.RememberDistribution; }
            set { _lineItem.RememberDistribution = value; }
        }

        public PackageItem PackageItem
        {
            get { return _lineItem.PackageItem; }
            set
            {
                // A different non-null package item also marks the line as mapped before
                // revalidating. Nothing here ever clears that flag.
                if (value != null && _lineItem.PackageItem != value)
                {
                    _lineItem.PackageItem = value;
                    _lineItem.ItemIsMappedToPackageItem = true;
                    _lineItem.ValidateEntityWithAlerts(_validator);
                    RaisePropertyChanged(() => PackageItem);
                    RaisePropertyChanged(() => IsValid);
                    RaisePropertyChanged(() => AlertMessage);
                }
            }
        }
        #endregion
    }
}
