/*
 * Wraps one Invoice being received down for review. It reads its fields for the view and writes
 * edits (tax rate, customer job, exclusion, validation state) straight back onto the wrapped
 * invoice. Revalidation with the supplied SelectInvoicesDownValidator happens only when the
 * invoice was valid at construction. Each line item is wrapped in a LineItemViewModel whose change
 * events call ItemOnPropertyChanging, so line edits revalidate the invoice and refresh IsValid and
 * AlertMessage. MakeInvoices writes the line items back and returns the same invoice.
 */
namespace Melvivex.Shadow.Client.Invoices.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GalaSoft.MvvmLight;
    using Melvivex.Shadow.Client.Integration;
    using RalveVio.Core.CodeContracts;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Validators.Invoices;

    public class InvoiceDownViewModel : ObservableObject, IExcludableDocument, IValidated
    {
        #region Fields

        private readonly Invoice _invoice;
        private readonly SelectInvoicesDownValidator _validator;
        /// <summary>
        /// Snapshot of IsValid taken at construction. Every revalidation in this class is gated on
        /// it, so an invoice that arrived invalid is never run through the validator here.
        /// </summary>
        private readonly bool _initiallyValid;

        #endregion

        #region Constructors

        public InvoiceDownViewModel(Invoice invoice, SelectInvoicesDownValidator selectInvoicesDownValidator)
        {
            invoice.RequireNotNull("invoice");

            _invoice = invoice;
            _validator = selectInvoicesDownValidator;
            _initiallyValid = _invoice.IsValid;

            if (_initiallyValid)
            {
                _invoice.ValidateEntityWithAlerts(_validator);
            }

            // Select is deferred, so new LineItemViewModels, each validating its line item, are
            // built every time LineItems is enumerated, not once here.
            LineItems = _invoice.LineItems.Select(i => new LineItemViewModel(i, ItemOnPropertyChanging));

            if (_invoice.Customer != null)
            {
                // Uses the customer's first job. When Jobs is null or empty, it uses a new
                // CustomerJob made from the customer's reference id and name. A null customer
                // leaves the invoice's job untouched.
                CustomerJob = _invoice.Customer.Jobs?.FirstOrDefault() ?? new CustomerJob(_invoice.Customer.ClientReferenceId, _invoice.Customer.Name);
            }

        }

        #endregion

        #region Properties

        public string InvoiceNumber { get { return _invoice.InvoiceNumber; } }

        public string CustomerName { get { return _invoice.Customer.Name; } }

        public decimal Amount { get { return _invoice.TotalAmount; } }

        public decimal TaxAmount { get { return _invoice.TaxAmount; } }

        public bool HasTaxCharged { get { return _invoice.HasTaxCharged; } }

        public ITaxRate TaxRate
        {
            get
            {
                return _invoice.TaxRate;
            }
            set
            {
                // Null and unchanged values are ignored with no notification or revalidation.
                // ITaxRate is an interface, so == compares references.
                if (value == null || _invoice.TaxRate == value) return;                
                _invoice.TaxRate = value;

                RaisePropertyChanged(() => TaxRate);

                // Validation runs before the IsValid and AlertMessage notifications, so listeners
                // read the updated results.
                if (_initiallyValid)
                {
                    _invoice.ValidateEntityWithAlerts(_validator);
                    RaisePropertyChanged(() => IsValid);
                    RaisePropertyChanged(() => AlertMessage);
                }
            }
        }

        public DateTime CreatedDate { get { return _invoice.DocumentDate; } }

        public IEnumerable<LineItemViewModel> LineItems { get; private set; }

        public bool HasAlert { get { return !string.IsNullOrEmpty(AlertMessage); } }

        public string AlertMessage
        {
            get { return _invoice.AlertMessage; }
            set { _invoice.AlertMessage = value; }
        }

        public bool IsValid
        {
            get { return _invoice.IsValid; }
            set { _invoice.IsValid = value; }
        }

        #endregion

        #region Invoice mapping

        /// <summary>
        /// Assigns a deferred projection that unwraps the same InvoiceLineItem objects the invoice
        /// already held. It returns the wrapped instance itself, not a copy.
        /// </summary>
        public Invoice MakeInvoices()
        {
            _invoice.LineItems = LineItems.Select(i => i.LineItem);
            return _invoice;
        }
        #endregion

        #region Private methods

        private void ItemOnPropertyChanging()
        {
            // Called for every property change raised by any line item wrapper. A single TaxCode
            // edit on a line therefore revalidates the invoice three times.
            if (_initiallyValid)
            {                
                _invoice.ValidateEntityWithAlerts(_validator);
                RaisePropertyChanged(() => IsValid);
                RaisePropertyChanged(() => AlertMessage);
            }
        }

        #endregion

        #region Explicit IExcludableDocument implementation

        #region Explicit DocumentBase implementation

        public string ClientReferenceId { get { return _invoice.ClientReferenceId; } }
        public Guid Id { get { return _invoice.Id; } }
        public DateTime DocumentDate { get { return _invoice.DocumentDate; } }

        #endregion
        #region Explicit IExcludableDocument implementation

        public bool IsExcluded
        {
            get { return _invoice.IsExcluded; }
            set { _invoice.IsExcluded = value; }
        }

        #endregion

        #endregion

        /// <summary>
        /// The setter writes through without change notification or revalidation.
        /// </summary>
        public CustomerJob CustomerJob
        {
            get
            {
                return _invoice.CustomerJob;
            }
            set
            {
                _invoice.CustomerJob = value;
            }
        }
        /// <summary>
        /// Returns the customer's own list. It can be null, which the constructor's
        /// null-conditional on Jobs allows for.
        /// </summary>
        public List<CustomerJob> AvailableJobs { get { return _invoice.Customer.Jobs; } }

        public bool IsTradingPartnerExcluded => _invoice?.IsTradingPartnerExcluded ?? false;
    }
}
