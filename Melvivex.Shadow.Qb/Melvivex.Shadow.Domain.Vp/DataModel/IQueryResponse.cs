/*
 * Untyped view of a query result, which QueryResponse<T> implements, so callers can read items,
 * total count and extra data without knowing the element type.
 */
using System.Collections;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Vp.DataModel
{
    public interface IQueryResponse : IResponse
    {
		IEnumerable Items { get; set; }
		long TotalCount { get; set; }
		Dictionary<string, string> AdditionalData { get; set; }
	}
}
