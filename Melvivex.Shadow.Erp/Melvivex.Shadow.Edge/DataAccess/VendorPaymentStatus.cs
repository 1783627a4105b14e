namespace Melvivex.Shadow.Edge.DataAccess
{    
    using System.ComponentModel;

    /// <summary>
    /// Use this enum when processing the native queue
    /// </summary>
    public enum VendorPaymentStatus
    {
        /// <summary>
        /// Pending is 0 and so is the default for an unset status.
        /// </summary>
        Pending,
        
        Processed,      

        Rejected,
        
        [Description("Not Applicable")]
        NotApplicable
    }
}
