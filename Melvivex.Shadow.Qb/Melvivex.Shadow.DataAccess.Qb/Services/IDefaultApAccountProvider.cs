/*
 * Declares returning a vendor's default credit AccountRet, bounded by maxVendorGlInvoicedDays.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IDefaultApAccountProvider
    {
        AccountRet GetDefaultCreditAccount(Vendor vendor, int maxVendorGlInvoicedDays);
    }
}
