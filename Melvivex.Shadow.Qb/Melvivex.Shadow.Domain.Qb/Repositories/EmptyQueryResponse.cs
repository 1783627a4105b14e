/*
 * Supplies a QueryResponse with no items and a default ResponseStatus. Instance builds a new
 * object on every read rather than caching one.
 */
using System.Linq;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public static class EmptyQueryResponse<T>
    {
        public static QueryResponse<T> Instance
        {
            get
            {
                return new QueryResponse<T>(
                    new ResponseStatus(),
                    Enumerable.Empty<T>()
                );
            }
        }
    }
}
