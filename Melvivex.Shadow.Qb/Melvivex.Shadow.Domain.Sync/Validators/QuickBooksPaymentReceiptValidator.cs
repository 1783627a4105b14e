/*
 * Requires every remittance on a receipt to be valid. When all remittances have invoices with AR
 * accounts, those accounts must also share one ListId.
 */
using System.Linq;
using FluentValidation;
using Melvivex.Shadow.Domain.Sync.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators
{
    public class QuickBooksPaymentReceiptValidator : AbstractValidator<PaymentReceipt>
    {
        public QuickBooksPaymentReceiptValidator()
        {
            RuleFor(p => p.Remittance)
                .Must(r => r.All(i => i.IsValid)).WithMessage(Resources.PaymentReceiptRemittanceAlertMessage);

            // The guard keeps the projection below from reaching a null invoice or account.
            // ListIds A, A and B give a distinct count of 2, so the check fails.
            When(x => x.Remittance.Any() && x.Remittance.All(y => y.Invoice != null) && x.Remittance.All(y => y.Invoice.ARAccount != null), AllAccountsShouldBeTheSame);
        }

        private void AllAccountsShouldBeTheSame()
        {
            RuleFor(x => x.Remittance.Select(y => y.Invoice.ARAccount.ListId).Distinct().Count())
                .Must(x => x == 1).WithMessage("All remittance must be assigned to the same AR account.");
        }
    }
}
