/*
 * Declares finding an AccountRet for a vendor, limited by maxVendorGlInvoicedDays.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IHistoricalGlAccountProvider
    {
        AccountRet GetAccount(Vendor vendor, int maxVendorGlInvoicedDays);
    }
}
