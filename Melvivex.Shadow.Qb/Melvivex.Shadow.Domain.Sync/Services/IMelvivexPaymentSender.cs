/*
 * Declares sending a batch of payments and voiding one payment.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexPaymentSender
    {
        void SendPayments(Payment[] payments);
        void VoidPayment(Payment payment);
    }
}
