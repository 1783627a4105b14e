/*
 * Declares a FluentValidation validator for AddEntityRequest whose constructor adds no rules, so
 * any request it validates passes.
 */
using FluentValidation;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Integration.Domain
{
    public class AddTradingPartnerRequestValidator : AbstractValidator<AddEntityRequest>
    {
        public AddTradingPartnerRequestValidator()
        {
        }
    }
}
