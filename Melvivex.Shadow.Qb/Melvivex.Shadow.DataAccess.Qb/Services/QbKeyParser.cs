/*
 * Pulls the path part out of registry value data, where the path comes before the first '|'.
 */
using System.Collections.Generic;

using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public static class QbKeyParser
    {
        public static string ResolvePath(string registryData)
        {
            registryData.RequireNotNull("registryData");

            // For example "C:\Books\Co.qbw|x" gives "C:\Books\Co.qbw".
            return registryData.Substring(0, registryData.IndexOf('|'));
        }

        /// <summary>
        /// Because this is an iterator, the null check and the parsing run only when the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<string> ResolvePaths(IEnumerable<string> registryData)
        {
            registryData.RequireNotNull("registryData");
            
            foreach (var token in registryData)
            {
                // Null or empty entries are skipped rather than parsed.
                if (!string.IsNullOrEmpty(token))
                {
                    yield return ResolvePath(token);
                }
            }
        }
    }
}
