/*
 * Serves a fixed array as an entity source; the array reference is kept as given, so later changes
 * to it show through.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Integration.Linking
{
    public class EntityProvider<T> : IEntitiesProvider<T>
    {
        private readonly T[] _entities;

        public EntityProvider(T[] entities)
        {
            _entities = entities;
        }

        public IEnumerable<T> GetEntities()
        {
            return _entities;
        }
    }
}
