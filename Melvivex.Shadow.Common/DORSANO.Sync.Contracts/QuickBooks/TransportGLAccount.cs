/*
 * General-ledger account entry: hierarchical and plain names, a string account type, a parent key,
 * and check-related fields, including the next check number, all kept as strings.
 */
namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportGLAccount : TransportEntryBase
    {
        public string HierarchicalName { get; set; }

        public string AccountNumber { get; set; }

        public string CheckbookId { get; set; }

        public string RoutingNumber { get; set; }

        public string NextCheckNumber { get; set; }

        public string AccountType { get; set; }

        public bool IsActive { get; set; }

        public string ParentKey { get; set; }

        public string Name { get; set; }
    }
}
