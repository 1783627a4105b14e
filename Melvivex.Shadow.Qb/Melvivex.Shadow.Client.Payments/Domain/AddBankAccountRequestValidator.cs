namespace Melvivex.Shadow.Client.Payments.Domain
{
    using FluentValidation;

    using Melvivex.Shadow.Domain.Sync;

    /// <summary>
    /// The add bank account request validator.
    /// </summary>
    public class AddBankAccountRequestValidator : AbstractValidator<AddEntityRequest>
    {
        /// <summary>
        /// The add bank account request validator.
        /// </summary>
        public AddBankAccountRequestValidator()
        {
        }
    }
}
