namespace Melvivex.Shadow.Client.Invoices.ViewModels
{
    /// <summary>
    /// The type of status as returned by VP when receiving invoice data.
    /// </summary>
    public enum ReceiveStatus
    {
        /// <summary>
        /// The procedure complete w/o errors.  Can be errors in the
        /// <see cref="ReceiveInvoiceResult.Details"/> collection.
        /// </summary>
        Success = 0,
        
        /// <summary>
        /// Error condition encountered.  Check the
        /// <see cref="ReceiveInvoiceResult.Details"/> collection for specific
        /// errors/alerts.
        /// </summary>
        Error = 1,
        
        /// <summary>
        /// VP has provided an alert message to be handled.
        /// </summary>
        Alert = 2
    }
}
