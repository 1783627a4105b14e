/*
 * Links two entities of the same type, where that type must be a class implementing
 * IUnlinkedEntity.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IEntityLinkPersister<TEntity> where TEntity : class, IUnlinkedEntity
    {
		void LinkEntity(TEntity unlinkedEntity, TEntity assignedEntity);
    }
}
