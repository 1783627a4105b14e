/*
 * Maps an accounting package type to the name used to tag telemetry, always prefixed with "Sync.".
 */
using System.Collections.Generic;

using DORSANO.Sync.Contracts;

using Melvivex.Shadow.Core.Properties;

namespace Melvivex.Shadow.Core.Shadow.Logging
{
    using Resources = Melvivex.Shadow.Core.Properties.Resources;

    public static class AccountingPackageTypeExtensions
    {
        /// <summary>
        /// Only GP has an entry, so every other package type misses this lookup.
        /// </summary>
        private static readonly Dictionary<AccountingPackageType, string> AccountingPackageNameByType = new Dictionary<AccountingPackageType, string>
        {
            { AccountingPackageType.GP, Resources.GpAccountingPackageName }
        };

        public static string GetTelemetryName(this AccountingPackageType type)
        {
            string accountingPackageName;
            AccountingPackageNameByType.TryGetValue(type, out accountingPackageName);

            // On a miss TryGetValue leaves the name null and the default resource name is used: GP
            // gives "Sync." plus the GP name, any other type "Sync." plus the default name.
            return $"Sync.{accountingPackageName ?? Resources.DefaultAccountingPackageName}";
        }
    }
}
