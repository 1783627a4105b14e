/*
 * Adds checks for downloaded payments on top of the base remittance rules. The sign of
 * InvoiceAmount chooses the message for a remittance that has no bill, and a bill that is present
 * must not already be paid.
 */
using FluentValidation;
using Melvivex.Shadow.Client.StringResources.Properties;

namespace Melvivex.Shadow.Domain.Sync.Validators.Payments
{
    public class PaymentDownRemittanceValidator : PaymentRemittanceValidator
    {
        public PaymentDownRemittanceValidator()
        {
            // Both branches check the same Bill property. An InvoiceAmount of 0 or -25 gives the
            // vendor-credit message, and 25 gives the bill message.
            When(x => x.InvoiceAmount > 0, BillMustExist);
            When(x => x.InvoiceAmount <= 0, VendorCreditMustExist);
            When(x => x.Bill != null, ShouldNotOverpay);
        }

        private void BillMustExist()
        {
            RuleFor(x => x.Bill)
                .Must(x => x != null)
                .WithMessage("Bill must be present in QuickBooks.");
        }

        private void VendorCreditMustExist()
        {
            RuleFor(x => x.Bill)
                .Must(x => x != null)
                .WithMessage("Vendor credit must be present in QuickBooks.");
        }

        private void ShouldNotOverpay()
        {
            RuleFor(x => x.Bill)
                .Must(x => !x.IsPaid)
                .WithMessage(PublicResources.BillAlreadyPaidAlertMessage);
        }
    }
}
