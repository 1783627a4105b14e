namespace Melvivex.Shadow.Client.Payments.Domain
{
    using FluentValidation;
    using Melvivex.Shadow.Domain.Sync;

    /// <summary>
    /// The bill validator.
    /// </summary>
    public class BillValidator : AbstractValidator<Bill>
    {
        /// <summary>
        /// The bill validator.
        /// </summary>
        public BillValidator()
        {
            // Only the invoice number is checked; a null, empty or default value fails validation.
            this.RuleFor(b => b.InvoiceNumber).NotEmpty();
        }
    }
}
