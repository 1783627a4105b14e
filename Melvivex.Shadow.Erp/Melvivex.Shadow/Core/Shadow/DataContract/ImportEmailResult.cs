/*
 * Holds the outcome of an email import: how many succeeded, how many failed, and the path of an
 * error log file.
 */
namespace Melvivex.Shadow.Core.Shadow.DataContract
{
    public class ImportEmailResult
    {
        public ImportEmailResult(int successCount, int failureCount, string errorLogFilePath)
        {
            SuccessCount = successCount;
            FailureCount = failureCount;
            ErrorLogFilePath = errorLogFilePath;
        }

        public int SuccessCount { get; private set; }
        public int FailureCount { get; private set; }
        public string ErrorLogFilePath { get; private set; }
    }
}
