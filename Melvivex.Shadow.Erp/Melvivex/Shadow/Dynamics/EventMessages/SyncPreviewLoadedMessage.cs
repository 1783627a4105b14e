namespace Melvivex.Shadow.Dynamics.EventMessages
{
    /// <summary>
    /// Event fired when the sync preview has been loaded
    /// </summary>
    public class SyncPreviewLoadedMessage
    {
        /// <summary>
        /// Lets subscribers tell which sync option's preview finished loading.
        /// </summary>
        public SyncOptionsEnum SyncOption { get; set; }
    }
}
