/*
 * Pairs optional GP domain entries with the untyped request object that a generator builds from
 * them.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Handlers
{
    public class GPSyncTypeRequest
    {
        public IEnumerable<Domain.ErpDomainBase> GPEntries { get; set; }
        public object TypeRequest { get; set; }
    }
}
