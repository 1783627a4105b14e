using System.Collections.Generic;

namespace Melvivex.Shadow.Client.StringResources.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The values in one line, separated by ", ".
        /// </summary>
        public static string CombineWithCommas(this IEnumerable<string> values)
        {
            return string.Join(", ", values);
        }
    }
}
