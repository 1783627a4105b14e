/*
 * Bus message carrying the sync option to poll a preview for, fixed at construction.
 */
namespace Melvivex.Shadow.Core.Shadow.BusEvents
{
    public class SyncPreviewPollNowMessage
    {
        public SyncOptionsEnum SyncOption { get; private set; }

        public SyncPreviewPollNowMessage(SyncOptionsEnum syncOption)
        {
            this.SyncOption = syncOption;
        }
    }
}
