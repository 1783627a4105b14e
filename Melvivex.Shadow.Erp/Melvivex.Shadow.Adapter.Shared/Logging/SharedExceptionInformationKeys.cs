/*
 * String constants used as keys for logged exception information, where each constant's value is
 * the same as its own name.
 */
namespace Melvivex.Shadow.Adapter.Shared.Logging
{
    public static class SharedExceptionInformationKeys
    {
        public const string DetermineMissingPermissionsException = "DetermineMissingPermissionsException";
        public const string ParseCsvEmailsArgumentException = "ParseCsvEmailsArgumentException";
        public const string ParseCsvEmailsIndexOutOfRangeException = "ParseCsvEmailsIndexOutOfRangeException";
    }
}
