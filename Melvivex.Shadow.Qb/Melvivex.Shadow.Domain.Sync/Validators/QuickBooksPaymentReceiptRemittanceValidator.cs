/*
 * Requires a remittance to reference an invoice that carries a client reference ID. The nested
 * When blocks guard each step of the property chain, so Invoice and ARAccount are dereferenced
 * only after they are known to be non-null.
 */
using FluentValidation;

namespace Melvivex.Shadow.Domain.Sync.Validators
{
    public class QuickBooksPaymentReceiptRemittanceValidator : AbstractValidator<PaymentReceiptRemittance>
    {
        public QuickBooksPaymentReceiptRemittanceValidator()
        {
            RuleFor(i => i.Invoice).Must(q => q != null);

            When(x => x.Invoice != null, () =>
            {
                RuleFor(i => i.Invoice.ClientReferenceId).Must(q => !string.IsNullOrWhiteSpace(q));
                // A missing AR account is not a failure. Only an account that is present must have
                // a non-blank ListId and Name.
                When(y => y.Invoice.ARAccount != null, () =>
                {
                    RuleFor(z => z.Invoice.ARAccount.ListId).Must(q => !string.IsNullOrWhiteSpace(q));
                    RuleFor(z => z.Invoice.ARAccount.Name).Must(q => !string.IsNullOrWhiteSpace(q));
                });
            });
        }
    }
}
