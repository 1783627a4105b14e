/*
 * Declares an asynchronous send of payments that yields a payment array back.
 */
using System.Threading.Tasks;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IMelvivexPaymentHistoryPersister
    {
        Task<Payment[]> SendPaymentHistoriesAsync(Payment[] payments);
    }
}
