/*
 * Three account id strings for fees, discount income and discount expense, each null until set.
 */
namespace DORSANO.Sync.Contracts
{
    public class TransportDefaultPaymentLedgers
    {
        public string MelvivexFeesAccountId { get; set; }

        public string DiscountIncomeAccountId { get; set; }

        public string DiscountExpenseAccountId { get; set; }

        public TransportDefaultPaymentLedgers()
        {

        }
    }
}
