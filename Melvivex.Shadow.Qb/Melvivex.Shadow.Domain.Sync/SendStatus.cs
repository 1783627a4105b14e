namespace Melvivex.Shadow.Domain.Sync
{
    /// <summary>
    /// Outcome of sending one bill, with the same three values as ReceiveStatus.
    /// </summary>
    public enum SendStatus
    {
        Success,

        Error,

        Alert,
        // Other names the modules read the values under.
        Sent = Success,
    }
}
