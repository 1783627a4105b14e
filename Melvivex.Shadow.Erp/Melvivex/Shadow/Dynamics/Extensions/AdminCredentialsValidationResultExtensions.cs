using System.Linq;
using Castle.Core.Internal;
using Melvivex.Extensions;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Dynamics.Extensions
{
    public static class AdminCredentialsValidationResultExtensions
    {
        /// <summary>
        /// Returns the highest value by enum ordering; null or empty input counts as HasAccess.
        /// </summary>
        public static AdminCredentialsValidationResult GetMostConsequential(this System.Collections.Generic.IEnumerable<AdminCredentialsValidationResult> results)
        {
            if (results.IsNullOrEmpty()) return AdminCredentialsValidationResult.HasAccess;
            return results.Aggregate((total, next) => total < next ? next : total);
        }

    }
}
