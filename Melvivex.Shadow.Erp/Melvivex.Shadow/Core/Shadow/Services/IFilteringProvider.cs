/*
 * Generic filter: elements keep their type and are narrowed by a criteria string.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IFilteringProvider
    {
        IEnumerable<T> FilterVendors<T>(IEnumerable<T> originalList, string criteria);
    }
}
