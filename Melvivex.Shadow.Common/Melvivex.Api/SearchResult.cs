/*
 * One search hit: its type and its list of properties.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    using Melvivex.Api.Search;

    public class SearchResult
    {
        public string Type { get; set; }

        public ICollection<SearchResultProperty> Properties { get; set; }
    }
}
