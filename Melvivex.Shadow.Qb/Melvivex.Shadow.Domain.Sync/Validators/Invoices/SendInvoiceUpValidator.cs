/*
 * Adds to the shared invoice rules for sending: any customer present must be linked and have a
 * contact, and that contact's email must pass the email check.
 */
using FluentValidation;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Domain.Sync.Validators.Invoices
{
    public class SendInvoiceUpValidator : InvoiceValidator
    {
        public SendInvoiceUpValidator(CurrencyValidator currencyValidator)
            : base(currencyValidator)
        {

            When(i => i.Customer != null, () =>
            {

                RuleFor(i => i.Customer)
                    .Must(c => c.LinkStatus == LinkStatus.Linked)
                    .WithMessage(string.Format(Properties.Resources.PropertyUnlinkedMessage, "Customer"));

                // Reports a missing contact on its own, separately from the email rule.
                RuleFor(i => i.Customer.Contact)
                    .Must(c => c != null)
                    .WithMessage(string.Format(Properties.Resources.PropertyAbsentMessage, "Customer Contact"));

                // Nested guard so Email is read only when both the customer and its contact exist.
                When(i => i.Customer.Contact != null, () =>
                {
                    // The message covers both a missing and a malformed address; which cases fail
                    // depends on IsValidEmail.
                    RuleFor(i => i.Customer.Contact.Email)
                       .Must(c => c.IsValidEmail())
                       .WithMessage("The email for the customer is missing or invalid.");
                });
            });
        }
    }
}
