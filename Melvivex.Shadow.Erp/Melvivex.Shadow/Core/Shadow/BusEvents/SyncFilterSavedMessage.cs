namespace Melvivex.Shadow.Core.Shadow.BusEvents
{
    /// <summary>
    /// Sent when the user saves the sync filter settings.
    /// </summary>
    public class SyncFilterSavedMessage
    {
    }
}
