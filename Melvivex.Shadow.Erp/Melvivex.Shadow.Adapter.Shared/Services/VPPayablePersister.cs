/*
 * Implements IVPPayablePersister with a method that returns without reading or storing the given
 * payables.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class VPPayablePersister : IVPPayablePersister
    {
        public void PersistVPPayables(IEnumerable<IVpPayable> payables)
        {
        }
    }
}
