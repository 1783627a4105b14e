namespace Melvivex.Shadow.Domain.Sync
{
    /// <summary>
    /// Outcome of receiving one bill; Alert sits apart from Success and Error.
    /// </summary>
    public enum ReceiveStatus
    {
        Success,

        Error,

        Alert
    }
}
