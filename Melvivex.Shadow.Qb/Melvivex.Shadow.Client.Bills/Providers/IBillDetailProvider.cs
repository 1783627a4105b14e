/*
 * Takes Bill, Vendor, PackageItem and GlAccount arrays and returns nothing.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.Providers
{
    public interface IBillDetailProvider
    {
        void AssignDetailsToBills(Bill[] bills, Vendor[] vendors, PackageItem[] items, GlAccount[] accounts);
    }
}
