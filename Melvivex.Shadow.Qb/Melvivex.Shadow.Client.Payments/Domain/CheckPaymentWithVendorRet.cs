namespace Melvivex.Shadow.Client.Payments.Domain
{
    using Melvivex.Shadow.Domain.Qb.XmlSchema;

    /// <summary>
    /// The check payment with vendor ret.
    /// </summary>
    public class CheckPaymentWithVendorRet
    {
        /// <summary>
        /// Gets or sets the payment.
        /// </summary>
        public CheckRet Payment { get; set; }

        /// <summary>
        /// Gets or sets the vendor.
        /// </summary>
        public VendorRet Vendor { get; set; }
    }
}
