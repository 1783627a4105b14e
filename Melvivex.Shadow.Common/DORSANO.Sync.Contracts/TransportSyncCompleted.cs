/*
 * Two flags: whether errors occurred and whether there are entries to sync.
 */
namespace DORSANO.Sync.Contracts
{
    public class TransportSyncCompleted
    {
        public bool HasErrors { get; set; }

        public bool HasEntriesToSync { get; set; }

        public TransportSyncCompleted()
        {

        }
    }
}
