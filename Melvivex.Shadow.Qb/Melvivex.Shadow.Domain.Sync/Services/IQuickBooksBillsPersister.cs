namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IQuickBooksBillsPersister
    {
        /// <summary>
        /// Adds a new bill to QuickBooks for the given vendor.
        /// </summary>
        void AddBill(Bill bill, Vendor vendor, PaymentTerm term, int maxVendorGlInvoicedDays);
    }
}
