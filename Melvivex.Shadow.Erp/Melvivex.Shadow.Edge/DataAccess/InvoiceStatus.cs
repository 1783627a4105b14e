namespace Melvivex.Shadow.Edge.DataAccess
{    
    using System.ComponentModel;

    /// <summary>
    /// Use this enum when processing the native queue
    /// </summary>
    public enum InvoiceStatus
    {
        /// <summary>
        /// Approved is 0 and InReview is 1 implicitly. Void is fixed at 3, so 2 is unused.
        /// </summary>
        [Description("A")]
        Approved,
        
        [Description("R")]
        InReview,      

        [Description("V")]
        Void = 3,
    }
}
