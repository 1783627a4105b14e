/*
 * Applies the base line rules unchanged and is the default line validator for up-direction
 * receipts.
 */
namespace Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts
{
    public class PaymentReceiptUpRemittanceValidator : PaymentReceiptRemittanceValidator
    {
        public PaymentReceiptUpRemittanceValidator()
        {
        }
    }
}
