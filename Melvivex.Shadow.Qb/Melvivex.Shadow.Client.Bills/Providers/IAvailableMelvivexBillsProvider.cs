/*
 * Synchronously maps a Vendor array to an array of Bill.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.Providers
{
    public interface IAvailableMelvivexBillsProvider
    {
        Bill[] GetAvailableBills(Vendor[] vendors);
    }
}
