/*
 * Represents one invoice line, with quantity, price and tax, its mapping to an accounting-package
 * item, and its own validation state and alert.
 */
using System.Diagnostics.CodeAnalysis;

namespace Melvivex.Shadow.Domain.Sync
{
    /// <summary>
    /// Represents the individual line items of an invoice.
    /// </summary>
    public class InvoiceLineItem : IValidated
    {
        public InvoiceLineItem()
        {
            // Lines start valid until a validator marks them otherwise.
            IsValid = true;
        }

        /// <summary>
        /// The description of the item.
        /// </summary>
        public string Description { get; set; }

        public bool IsTaxable { get; set; }

        public decimal Quantity { get; set; }

        public decimal UnitPrice { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "SubTotal")]
        public decimal SubTotal
        {
            // Computed on every read and never stored. For example, 3 × 2.50 = 7.50. TotalAmount
            // is set separately and is not derived from this value.
            get { return Quantity * UnitPrice; }
        }

        public decimal? TaxAmount { get; set; }

        public bool HasTaxCharged
        {
            // A null TaxAmount counts as no tax. Any nonzero amount, including a negative one,
            // counts as tax charged.
            get { return TaxAmount.GetValueOrDefault() != 0.00m; }
        }

        public decimal TotalAmount { get; set; }

        public string VendorItemNumber { get; set; }
        
        public PackageItem PackageItem { get; set; }

        public bool ItemIsMappedToPackageItem { get; set; }

        public bool IsValid { get; set; }

        public string AlertMessage { get; set; }

        public TaxCode TaxCode { get; set; }

        public bool RememberDistribution { get; set; }
    }
}
