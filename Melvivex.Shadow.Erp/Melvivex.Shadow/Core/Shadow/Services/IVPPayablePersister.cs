/*
 * Takes a sequence of IVpPayable and returns nothing.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.DataInterface;

namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPPayablePersister
    {
        void PersistVPPayables(IEnumerable<IVpPayable> payables);
    }
}
