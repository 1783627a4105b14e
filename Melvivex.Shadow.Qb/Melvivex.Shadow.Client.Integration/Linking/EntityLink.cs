/*
 * Pairs an unlinked entity with the entity assigned to it. Both values are set only in the
 * constructor, so a link is not changed after creation.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Integration.Linking
{
    public class EntityLink<TUnlinked, TAssigned> 
        where TUnlinked : IUnlinkedEntity
        where TAssigned : IUnlinkedEntity
    {
        public EntityLink(TUnlinked unlinked, TAssigned assigned)
        {
            Unlinked = unlinked;
            Assigned = assigned;
        }

        public TUnlinked Unlinked { get; private set; }
        public TAssigned Assigned { get; private set; }
    }
}
