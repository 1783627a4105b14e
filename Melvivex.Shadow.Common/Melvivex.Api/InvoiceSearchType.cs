/*
 * Selects which invoice view a search covers; VendorPortal is zero and so the default.
 */
namespace Melvivex.Api
{
    public enum InvoiceSearchType
    {
        VendorPortal = 0,

        Receivables = 1,
        ReceivablesInbox = 2,

        Payables = 3,
        PayablesInbox = 4,

        InvoiceLineItem = 5
    }
}
