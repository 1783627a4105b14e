/*
 * Holds a GP version's three numbers; GetFullVersion joins them with dots, so 18, 4 and 1 give
 * "18.4.1".
 */
namespace Melvivex.ContextData
{
    public class GpProductVersion
    {
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public int VersionBuild { get; set; }

        public string GetFullVersion()
        {
            return $"{MajorVersion}.{MinorVersion}.{VersionBuild}";
        }
    }
}
