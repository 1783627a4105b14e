namespace Melvivex.Shadow.Edge.DataAccess
{
    using System.ComponentModel;

    /// <summary>
    /// DocumentCategory classifies the remittance detail for display and processing purposes.
    /// Use this enum when processing the native queue
    /// </summary>
    public enum RemittanceDocumentCategory
    {
        /// <summary>
        /// Zero is the default for an unset field, so an uninitialized category reads as Unknown,
        /// which has no Description.
        /// </summary>
        Unknown               = 0,

        [Description("Invoice")]
        Invoice               = 1,

        [Description("Credit Memo/Negative Invoice")]
        CreditMemo            = 2,

        [Description("Return")]
        Return                = 3,

        /// <summary>
        /// The Description text is spelled as it stands here, so any code that matches this text
        /// must use the same spelling.
        /// </summary>
        [Description("Miscelaneous")]
        Misc                  = 4,
        
        [Description("Finance Charge Invoice")]
        FinanceCharge         = 5,
    }
}
