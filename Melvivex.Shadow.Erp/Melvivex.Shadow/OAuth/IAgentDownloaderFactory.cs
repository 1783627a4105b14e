/*
 * Create hands out a download request, and Release takes one back.
 */
namespace Melvivex.Shadow.OAuth
{
    public interface IAgentDownloaderFactory
    {
        IDownloadAgentRequest Create();

        void Release(IDownloadAgentRequest instance);
    }
}
