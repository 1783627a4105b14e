/*
 * Holds the rules shared by every payment receipt direction. A customer, a reference number, a
 * positive amount and a remittance list are required. When the list exists, every line must be
 * valid and no invoice or credit memo number may repeat within its own type. Subclasses add their
 * rules after these in their own constructors, and the currency validator is passed on to the
 * accounting document base validator.
 */
using System.Linq;
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts
{
    public class PaymentReceiptValidator : AccountingDocumentValidator<PaymentReceipt>
    {
        public PaymentReceiptValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            RuleFor(r => r.Customer)
                .Must(c => c != null)
                .WithMessage(string.Format(Resources.PropertyAbsentMessage, "Customer"));
            RuleFor(r => r.ReferenceNumber)
                .Must(c => !string.IsNullOrEmpty(c))
                .WithMessage(string.Format(Resources.PropertyAbsentMessage, "Check Number"));
            // Zero and negative amounts fail.
            RuleFor(r => r.Amount)
                .Must(a => a > decimal.Zero)
                .WithMessage(string.Format(Resources.PropertyLessThanMinimumMessage, "Amount", "$0.01"));
            RuleFor(r => r.Remittance)
                .Must(i => i != null)
                .WithMessage(string.Format(Resources.PropertyAbsentMessage, "Remittance"));
            // Both rules below need a non-null list; a null list fails only the rule above.
            When(r => r.Remittance != null, () =>
                {
                    RuleFor(r => r.Remittance)
                        .Must(r => r.All(i => i.IsValid))
                        .WithMessage(string.Format(Resources.PropertyInvalidMessage, "Remittance"));
                    RuleFor(r => r.Remittance)
                        .Must(r => RemittanceContainsNoDuplicateInvoices(r.ToArray()))
                        .WithMessage(Resources.DuplicateInvoicesInReceiptMessage);
                });
        }

        private bool RemittanceContainsNoDuplicateInvoices(PaymentReceiptRemittance[] remittances)
        {
            var uniqueInvoiceIds = remittances
                .Where(x => x.RemittanceType == RemittanceType.Invoice)
                .Select(x => x.InvoiceNumber)
                .Distinct();
            var uniqueCreditIds = remittances
                .Where(x => x.RemittanceType == RemittanceType.CreditMemo)
                .Select(x => x.InvoiceNumber)
                .Distinct();
            if (uniqueInvoiceIds.Count() >= remittances.Count(x => x.RemittanceType == RemittanceType.Invoice))
            {
                return uniqueCreditIds.Count() >= remittances.Count(x => x.RemittanceType == RemittanceType.CreditMemo);
            }
            return false;
        }
    }
}
