using FluentValidation;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Client.Invoices.Domain
{
    /// <summary>
    /// An entered e-mail address must be a valid address before the customers' addresses are saved.
    /// </summary>
    public class EmailEntryValidator : AbstractValidator<EmailEntryViewModel>
    {
        public EmailEntryValidator()
        {
            RuleFor(e => e.Email).Must(email => email.IsValidEmail());
        }
    }
}
