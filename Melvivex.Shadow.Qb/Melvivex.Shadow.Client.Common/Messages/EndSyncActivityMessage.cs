namespace Melvivex.Shadow.Client.Common.Messages
{
    /// <summary>
    /// Sent when a sync activity ends.
    /// </summary>
    public class EndSyncActivityMessage
    {
    }
}
