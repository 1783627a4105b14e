/*
 * Supplies no entities: each call returns a new empty array, so anything enumerating it does no
 * work.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.Integration.Linking
{
    public class NullEntityProvider<T> : IEntitiesProvider<T>
    {
        public IEnumerable<T> GetEntities()
        {
            return new T[0];
        }
    }
}
