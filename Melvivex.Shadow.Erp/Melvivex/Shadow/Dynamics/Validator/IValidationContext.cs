/*
 * Collects validation errors keyed by a string; IsValid reports the overall result.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Validator
{
    public interface IValidationContext
    {
        bool IsValid { get; }
        Dictionary<string, string> ValidationErrors { get; }
        void AddValidationError(string key, string message);
    }
}
