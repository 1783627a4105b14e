/*
 * Declares spreading credit memos across an array of remittance lines.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services.PaymentsIntoQuickBooks
{
    public interface ICreditMemoDistributor
    {
        void DistributeCreditMemos(IRemittanceLine[] remittance);
    }
}
