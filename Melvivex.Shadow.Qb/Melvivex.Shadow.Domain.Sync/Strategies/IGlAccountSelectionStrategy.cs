/*
 * Declares choosing a debit GL account for a vendor within a day window.
 */
namespace Melvivex.Shadow.Domain.Sync.Strategies
{
    public interface IGlAccountSelectionStrategy
    {
        GlAccount GetDefaultDebitAccount(Vendor vendor, int maxVendorGlInvoicedDays);
    }
}
