using Melvivex.Shadow.Client.Common.Enums;

namespace Melvivex.Shadow.Client.Common.Messages
{
    /// <summary>
    /// Sent when a sync activity starts; the other activities are disabled until it ends.
    /// </summary>
    public class BeginSyncActivityMessage
    {
        public BeginSyncActivityMessage(ActivityType activityType)
        {
            ActivityType = activityType;
        }

        public ActivityType ActivityType { get; private set; }
    }
}
