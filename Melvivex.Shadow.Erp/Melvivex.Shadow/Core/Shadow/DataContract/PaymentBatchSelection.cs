/*
 * Identifies a payment batch by batch id, bank account id and company database name; all three can
 * be changed after construction.
 */
namespace Melvivex.Shadow.Core.Shadow.DataContract
{
    public class PaymentBatchSelection
    {
        public string BatchId { get; set; }
        public string BankAccountId { get; set; }
        public string GpCompanyDbName { get; set; }

        public PaymentBatchSelection(string batchId, string bankAccountId, string gpCompanyDbName)
        {
            BatchId = batchId;
            BankAccountId = bankAccountId;
            GpCompanyDbName = gpCompanyDbName;
        }

        public override string ToString()
        {
            return BatchId + BankAccountId + GpCompanyDbName;
        }

        public override int GetHashCode()
        {
            // The hash comes from the three fields concatenated by ToString, so a change to any
            // field after storing it changes the hash.
            return ToString().GetHashCode();
        }
    }
}
