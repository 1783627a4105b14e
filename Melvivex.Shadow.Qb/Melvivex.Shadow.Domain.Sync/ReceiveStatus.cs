namespace Melvivex.Shadow.Domain.Sync
{
    /// <summary>
    /// Outcome of receiving one bill; Alert sits apart from Success and Error.
    /// </summary>
    public enum ReceiveStatus
    {
        Success,

        Error,

        Alert,
        // Other names the modules read the values under.
        Provisioned = Success,
        Failed = Error,
        Failure = Error,
        Warning = Alert,
        Warnings = Alert,
        DownloadFailed = Alert,
    }
}
