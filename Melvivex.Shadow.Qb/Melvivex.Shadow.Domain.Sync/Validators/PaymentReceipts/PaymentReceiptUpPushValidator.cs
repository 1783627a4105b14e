/*
 * Builds the up-direction receipt validator with the push line validator, so every remittance line
 * also needs an invoice with a non-empty Id. It adds no rules of its own.
 */
namespace Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts
{
    public class PaymentReceiptUpPushValidator : PaymentReceiptUpValidator
    {
        public PaymentReceiptUpPushValidator(PaymentReceiptUpPushRemittanceValidator remittanceValidator, CurrencyValidator currencyValidator)
            : base(remittanceValidator, currencyValidator)
        {
        }
    }
}
