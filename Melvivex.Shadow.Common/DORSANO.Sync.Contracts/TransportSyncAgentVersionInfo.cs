/*
 * Defines a validation attribute for dotted version strings and a version report that applies it
 * to FileVersion alongside an accounting package type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace DORSANO.Sync.Contracts
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class AssemblyVersionAttribute : ValidationAttribute
    {
        private const int MaxValue = ushort.MaxValue - 1;

        public override bool IsValid(object value)
        {
            // Null or empty counts as valid, leaving presence checks to Required.
            var s = Convert.ToString(value, CultureInfo.CurrentCulture);
            if (string.IsNullOrEmpty(s))
                return true;

            Version version;
            if (!Version.TryParse(s, out version))
                return false;

            // Omitted build or revision parts parse as -1 and pass, so "1.2" is valid while
            // "1.65535" fails against the 65534 limit.
            return version.Major <= MaxValue && version.Minor <= MaxValue && version.Build <= MaxValue && version.Revision <= MaxValue;
        }
    }
    public class TransportSyncAgentVersionInfo
    {
        [AssemblyVersion]
        public string FileVersion { get; set; }
        public AccountingPackageType  PackageType{ get; set; }
    }
}
