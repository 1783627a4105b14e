/*
 * Declares finding a vendor's last BillRet, limited by maxVendorGlInvoicedDays.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IHistoricalBillsProvider
    {
        BillRet GetLastBill(Vendor vendor, int maxVendorGlInvoicedDays);
    }
}
