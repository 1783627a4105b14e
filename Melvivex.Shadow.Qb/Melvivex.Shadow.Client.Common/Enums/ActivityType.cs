namespace Melvivex.Shadow.Client.Common.Enums
{
    /// <summary>
    /// What an activity works on; the singular and plural names of one kind share a value.
    /// </summary>
    public enum ActivityType
    {
        None,
        Payable,
        Payables = Payable,
        Receivable,
        Receivables = Receivable,
        Invoice,
        Invoices = Invoice,
        Bill,
        Payment,
        Settings,
        AutoSync,
        Retained
    }
}
