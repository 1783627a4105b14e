namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    /// <summary>
    ///     Enum representing the various stages the status can have for an invoice. NOTE: increment by 100 so that we
    ///     have some room to add more States later
    /// </summary>
    public enum InvoiceStatus
    {
        /// <summary>
        /// Keep these numbers fixed; stored or compared values depend on them, and gaps leave room
        /// for new states.
        /// </summary>
        Unspecified = 0,
        Draft = 100,
        InReview = 500,
        Finalized = 600,
        Closed = 1100,
        Void = 1400,
    }
}
