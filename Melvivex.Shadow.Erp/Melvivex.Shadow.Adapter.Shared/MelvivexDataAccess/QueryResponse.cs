/*
 * Holds a page of typed results and a total count. Explicit IQueryResponse members expose them
 * untyped by forwarding to the typed properties.
 */
using System.Collections;
using System.Collections.Generic;

namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public class QueryResponse<T> : IQueryResponse
    {
        public IEnumerable<T> Items { get; set; }
        public long TotalCount { get; set; }

        IEnumerable IQueryResponse.Items
        {
            get { return Items; }
            // The cast throws InvalidCastException unless the assigned sequence is an
            // IEnumerable<T>.
            set { Items = (IEnumerable<T>)value; }
        }

        long IQueryResponse.TotalCount
        {
            get { return TotalCount; }
            set { TotalCount = value; }
        }

        public Dictionary<string, string> AdditionalData { get; set; } = new Dictionary<string, string>();
    }
}
