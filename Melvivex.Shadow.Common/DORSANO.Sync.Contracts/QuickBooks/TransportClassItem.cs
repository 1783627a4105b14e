/*
 * Class entry holding a name, an active flag and a parent key.
 */
namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportClassItem : TransportEntryBase
    {
        public bool IsActive { get; set; }

        public string ParentKey { get; set; }

        public string Name { get; set; }
    }
}
