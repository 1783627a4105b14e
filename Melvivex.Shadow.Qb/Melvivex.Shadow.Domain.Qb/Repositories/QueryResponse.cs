/*
 * Read-only sequence of query results paired with a ResponseStatus. It is enumerable directly, so
 * callers can loop over the response or query it with LINQ.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class QueryResponse<T> : IEnumerable<T>
    {
        readonly IEnumerable<T> _items;
        readonly ResponseStatus _status;

        public QueryResponse(ResponseStatus responseStatus, IEnumerable<T> items)
        {
            _status = responseStatus;
            // A null items argument becomes an empty sequence, so enumeration still works when no
            // results were supplied. The status is stored exactly as given.
            _items = items ?? Enumerable.Empty<T>();
        }

        public ResponseStatus Status
        {
            get { return _status; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
