/*
 * Holds a payment batch summary: batch and bank account names, payment count and dollar amount.
 */
namespace Melvivex.Shadow.Core.Shadow.DataInterface
{
    public class ErpPaymentBatch
    {
        public virtual string BatchName { get; set; }
        public virtual string BankAccountName { get; set; }
        public virtual int NumberOfPayments { get; set; }
        public virtual decimal DollarAmount { get; set; }
    }
}
