/*
 * Generic IEntitiesProvider subtype that adds no members of its own.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IPackageEntitiesProvider<T> : IEntitiesProvider<T>
    {
    }
}
