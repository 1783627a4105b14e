/*
 * Wraps an AutoSyncDocumentDetailViewModel in a message object that sets the detail once in the
 * constructor and exposes it read-only.
 */
using Melvivex.Shadow.Client.Integration.ViewModels;

namespace Melvivex.Shadow.Client.Integration.Messages
{
    public class RemoveAutoSyncDocumentDetailMessage
    {
        public RemoveAutoSyncDocumentDetailMessage(
            AutoSyncDocumentDetailViewModel detail)
        {
            Detail = detail;
        }

        public AutoSyncDocumentDetailViewModel Detail { get; }
    }
}
