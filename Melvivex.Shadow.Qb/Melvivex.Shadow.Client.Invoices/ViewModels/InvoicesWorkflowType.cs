namespace Melvivex.Shadow.Client.Invoices.ViewModels
{
    /// <summary>
    /// Denotes the type of invoices workflows we can support.
    /// </summary>
    public enum InvoicesWorkflowType
    {
        /// <summary>
        /// No workflow.  Default.
        /// </summary>
        None,
        
        /// <summary>
        /// Downloading invoices from the VP API and creating/updating them in
        /// QB.
        /// </summary>
        InvoicesDown,
        
        /// <summary>
        /// Finding new invoices in QB and sending them up to the VP API and
        /// updating them w/the VP API id.
        /// </summary>
        InvoicesUp
    }
}
