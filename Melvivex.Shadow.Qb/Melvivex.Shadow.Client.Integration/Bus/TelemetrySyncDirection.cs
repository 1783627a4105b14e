namespace Melvivex.Shadow.Client.Integration.Bus
{
    /// <summary>
    /// Names the side of a sync that receives the data.
    /// </summary>
    public enum TelemetrySyncDirection
    {
        ToQuickBooks,
        ToMelvivex,
        // Other names the modules read the values under.
        Down = ToQuickBooks,
        Receive = ToQuickBooks,
        Inbound = ToQuickBooks,
        Up = ToMelvivex,
        Outbound = ToMelvivex,
        Melvivex = ToMelvivex,
        AccountingPackageToMelvivex = ToMelvivex,
    }
}
