/*
 * Validates one remittance line of a receipt. The line needs an invoice number and a type of
 * either invoice or credit memo. When a linked invoice object is present, it must report itself
 * valid. The invoice and credit memo rules run the same check and differ only in the label placed
 * in the message, which also carries the linked document's own alert text.
 */
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts
{
    public class PaymentReceiptRemittanceValidator : AbstractValidator<PaymentReceiptRemittance>
    {
        public PaymentReceiptRemittanceValidator()
        {
            RuleFor(r => r.InvoiceNumber)
                .Must(i => !string.IsNullOrEmpty(i))
                .WithMessage(string.Format(Resources.PropertyAbsentMessage, "Invoice Number"));
            RuleFor(r => r.RemittanceType)
                .Must(r => r == RemittanceType.Invoice || r == RemittanceType.CreditMemo)
                .WithMessage(string.Format(Resources.PropertyUnsupportedMessage, "Unknown remittance", "payment receipts"));
            // A null Invoice is not an error here, because the condition skips the rule;
            // validators that require one add their own check.
            RuleFor(r => r.Invoice)
                .Must(i => i.IsValid)
                .WithMessage(r => CreateInvoiceErrorMessage(r))
                .When(r => r.Invoice != null && r.RemittanceType == RemittanceType.Invoice);
            RuleFor(r => r.Invoice)
                .Must(i => i.IsValid)
                .WithMessage(r => CreateCreditMemoErrorMessage(r))
                .When(r => r.Invoice != null && r.RemittanceType == RemittanceType.CreditMemo);
        }

        /// <summary>
        /// Called only from the rule guarded by Invoice != null, so AlertMessage is read only when
        /// an invoice is present.
        /// </summary>
        private static string CreateInvoiceErrorMessage(PaymentReceiptRemittance remittance)
        {
            return string.Format(Resources.AssociatedPropertyInvalidMessage, "Invoice", remittance.Invoice.AlertMessage);
        }

        private string CreateCreditMemoErrorMessage(PaymentReceiptRemittance remittance)
        {
            return string.Format(Resources.AssociatedPropertyInvalidMessage, "Credit Memo", remittance.Invoice.AlertMessage);
        }
    }
}
