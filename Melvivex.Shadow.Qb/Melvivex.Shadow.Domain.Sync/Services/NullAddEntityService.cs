/*
 * Implements the add-entity contract as a no-op that ignores every entity passed in.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public class NullAddEntityService<T> : IAddEntityService<T>
    {
        public void AddEntities(IEnumerable<T> source)
        {
        }
    }
}
