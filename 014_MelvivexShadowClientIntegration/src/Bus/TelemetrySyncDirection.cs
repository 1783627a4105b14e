namespace Melvivex.Shadow.Client.Integration.Bus
{
    /// <summary>
    /// Names the side of a sync that receives the data.
    /// </summary>
    public enum TelemetrySyncDirection
    {
        ToQuickBooks,
        ToMelvivex
    }
}
