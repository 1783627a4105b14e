/*
 * Extends IResponse with an untyped item sequence, a 64-bit total count and a string-keyed
 * dictionary of extra data.
 */
using System.Collections;
using System.Collections.Generic;

namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public interface IQueryResponse : IResponse
    {
        IEnumerable Items { get; set; }
        long TotalCount { get; set; }
        Dictionary<string, string> AdditionalData { get; set; }
    }
}
