/*
 * Pairs one new unlinked entity with the entities already added; both start null.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync
{
    public class AddEntityRequest
    {
        public IEnumerable<IUnlinkedEntity> AddedEntities { get; set; }
        public IUnlinkedEntity NewEntity { get; set; }
    }
}
