/*
 * Shared invoice rules used by the upload and download validators: an invoice number and a
 * customer are both required.
 */
using FluentValidation;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Domain.Sync.Validators.Invoices
{
    public class InvoiceValidator : AccountingDocumentValidator<Invoice>
    {
        public InvoiceValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {
            // Rejects both null and empty invoice numbers.
            RuleFor(i => i.InvoiceNumber)
                .Must(n => !string.IsNullOrEmpty(n))
                .WithMessage(string.Format(Properties.Resources.PropertyAbsentMessage, "Invoice Number"));

            RuleFor(i => i.Customer)
                .Must(c => c != null)
                .WithMessage(string.Format(Properties.Resources.PropertyAbsentMessage, "Customer"));
        }
    }
}
