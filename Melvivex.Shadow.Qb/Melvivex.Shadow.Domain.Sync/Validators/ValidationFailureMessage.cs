/*
 * An immutable pair of an entity type and the error message reported for it, both set in the
 * constructor.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Validators
{
    public class ValidationFailureMessage
    {
        public ValidationFailureMessage(Type entityType, string errorMessage)
        {
            EntityType = entityType;
            ErrorMessage = errorMessage;
        }

        public Type EntityType { get; }

        public string ErrorMessage { get; }
    }
}
