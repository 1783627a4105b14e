namespace Melvivex.Shadow.Client.Payments.Domain
{
    using Melvivex.Shadow.Domain.Sync;

    /// <summary>
    /// The payment down result.
    /// </summary>
    public class PaymentDownResult
    {
        /// <summary>
        /// Gets or sets the melvivex payment.
        /// </summary>
        public Payment MelvivexPayment { get; set; }

        /// <summary>
        /// Gets or sets the payment status.
        /// </summary>
        public ReceiveStatus PaymentStatus { get; set; }

        /// <summary>
        /// Gets or sets the payment status message.
        /// </summary>
        public string PaymentStatusMessage { get; set; }
    }
}
