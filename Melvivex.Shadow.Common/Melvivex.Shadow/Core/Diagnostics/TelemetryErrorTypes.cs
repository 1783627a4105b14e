/*
 * Names the two error kinds, Exception and Error, as constant strings.
 */
namespace Melvivex.Shadow.Core.Diagnostics
{
    public static class TelemetryErrorTypes
    {
        public const string Exception = "Exception";
        public const string Error = "Error";
    }
}
