/*
 * Deleted-entry record with a package id and a name; it does not derive from TransportEntryBase.
 */
namespace DORSANO.Sync.Contracts
{
    public class TransportDeletedEntry
    {
        public string AccountingPackageId { get; set; }

        public string Name { get; set; }

        public TransportDeletedEntry()
        {

        }
    }
}
