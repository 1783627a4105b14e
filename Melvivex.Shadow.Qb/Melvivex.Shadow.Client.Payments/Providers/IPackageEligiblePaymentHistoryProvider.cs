/*
 * Synchronously returns the eligible package payment histories for the given linked vendors, as a
 * Payment array.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Providers
{
    public interface IPackageEligiblePaymentHistoryProvider
    {
        Payment[] GetEligiblePackagePaymentHistories(Vendor[] linkedVendors);
    }
}
