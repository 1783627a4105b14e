/*
 * Callbacks for progress as an int percentage and for success, plus a read-only target file name.
 */
namespace Melvivex.Shadow.OAuth
{
    public interface IDownloadAgentHandler
    {
        void HandleDownloadProgress(int percentage);

        void HandleDownloadSuccess();

        string TargetFileName { get; }
    }
}
