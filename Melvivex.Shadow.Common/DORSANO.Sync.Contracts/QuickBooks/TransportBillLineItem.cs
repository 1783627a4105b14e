/*
 * One item line of a bill, referencing class, customer and item by text and by package key.
 * Amount, Quantity and Cost are independent nullable decimals, and nothing here derives one from
 * another. The unit of measure comes both as a name and as a key.
 */
namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportBillLineItem
    {
        public string AccountingPackageClassKey { get; set; }

        public string AccountingPackageCustomerKey { get; set; }

        public string AccountingPackageItemKey { get; set; }

        public decimal? Amount { get; set; }

        public string Billable { get; set; }

        public string Class { get; set; }

        [HashIgnore]
        public decimal? Cost { get; set; }

        public string Customer { get; set; }

        public string Description { get; set; }

        public string Item { get; set; }

        public decimal? Quantity { get; set; }

        public string UnitOfMeasure { get; set; }

        [HashIgnore]
        public string UnitOfMeasureAccountingPackageKey { get; set; }
    }
}
