/*
 * String constants naming the billable and not-billable states, plus None.
 */
namespace DORSANO.Sync.Contracts.QuickBooks
{
    public static class BillableStatus
    {
        public const string Billable = "Billable";
        public const string NotBillable = "NotBillable";
        public const string None = "";
    }
}
