/*
 * Defines no rules, so validating with it reports no failures.
 */
using FluentValidation;

namespace Melvivex.Shadow.Domain.Sync.Validators
{
    public class NullEntityValidator<T> : AbstractValidator<T>
    {
    }
}
