/*
 * One expense-account line of a bill, naming account, class and customer both by display text and
 * by accounting-package key; Amount is nullable and Billable is a string.
 */
namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportBillExpenseLine
    {
        public string Account { get; set; }

        public string AccountingPackageAccountKey { get; set; }

        public string AccountingPackageClassKey { get; set; }

        public string AccountingPackageCustomerKey { get; set; }

        public decimal? Amount { get; set; }

        public string Billable { get; set; }

        public string Class { get; set; }

        public string Customer { get; set; }

        public string Memo { get; set; }
    }
}
