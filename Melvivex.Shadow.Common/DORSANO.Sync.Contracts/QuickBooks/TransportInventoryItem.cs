/*
 * Item entry with short and full names, a string item type, and its parent and unit-of-measure set
 * referenced by package id.
 */
namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportInventoryItem : TransportEntryBase
    {
        public string Name { get; set; }

        public string FullName { get; set; }

        public string Description { get; set; }

        public string ItemType { get; set; }

        public bool IsActive { get; set; }

        public string ParentAccountingPackageId { get; set; }

        public string UnitOfMeasureSetAccountingPackageId { get; set; }
    }
}
