/*
 * Collects validation errors keyed by name, and the context counts as valid only while no error
 * has been added.
 */
using System.Linq;
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Validator
{
    public class ValidationContext : IValidationContext
    {
        public ValidationContext()
        {
            ValidationErrors = new Dictionary<string, string>();
        }

        public bool IsValid { get { return !ValidationErrors.Any(); } }

        public Dictionary<string, string> ValidationErrors { get; private set;}

        public void AddValidationError(string key, string message)
        {
            // Dictionary.Add throws on a repeated or null key.
            ValidationErrors.Add(key, message);
        }
    }
}
