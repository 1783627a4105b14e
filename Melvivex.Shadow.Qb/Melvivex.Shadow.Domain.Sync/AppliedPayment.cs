/*
 * Pairs a payment amount with its transaction date, which is kept as a string.
 */
namespace Melvivex.Shadow.Domain.Sync
{
    public class AppliedPayment
    {
        public string TransactionDate { get; set; }
        public decimal Amount { get; set; }
    }
}
