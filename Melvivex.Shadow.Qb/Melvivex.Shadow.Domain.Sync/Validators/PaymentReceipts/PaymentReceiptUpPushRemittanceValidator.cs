/*
 * Tightens the inherited line rules for pushing. Each remittance line must have an invoice, and
 * that invoice's Id must not be the empty Guid.
 */
using System;
using FluentValidation;

namespace Melvivex.Shadow.Domain.Sync.Validators.PaymentReceipts
{
    public class PaymentReceiptUpPushRemittanceValidator : PaymentReceiptRemittanceValidator
    {
        public PaymentReceiptUpPushRemittanceValidator()
        {
            RuleFor(x => x.Invoice)
                .Must(x => x != null)
                .WithMessage("Could not find QuickBooks invoice for this remittance");
            // Guarded so that Id is read only when an invoice exists; a missing invoice yields
            // only the message above.
            When(x => x.Invoice != null, () =>
                RuleFor(x => x.Invoice.Id)
                    .Must(x => x != Guid.Empty)
                    .WithMessage("Could not identify Melvivex invoice to apply"));
        }
    }
}
