namespace Melvivex.Shadow.Client.Payments.Domain
{
    using System.Collections.Generic;

    using Melvivex.Shadow.Domain.Qb.XmlSchema;
    using Melvivex.Shadow.Domain.Vp.DataModel;

    /// <summary>
    /// The bill payment check with bill ret.
    /// </summary>
    public class BillPaymentCheckWithBillRet
    {
        /// <summary>
        /// Gets or sets the payment.
        /// </summary>
        public BillPaymentCheckRet Payment { get; set; }

        /// <summary>
        /// Gets or sets the remittance items.
        /// </summary>
        public IEnumerable<PaymentInvoiceReferenceModel> RemittanceItems { get; set; }

        /// <summary>
        /// Gets or sets the vendor.
        /// </summary>
        public VendorRet Vendor { get; set; }

        /// <summary>
        /// Gets or sets the exception message.
        /// </summary>
        public string ExceptionMessage { get; set; }
    }
}
