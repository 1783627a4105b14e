/*
 * Groups search results under a label and a name.
 */
namespace Melvivex.Api.Search
{
    using System.Collections.Generic;

    public class SearchResultGroup
    {
        public string Label { get; set; }

        public string Name { get; set; }

        public ICollection<SearchResult> Results { get; set; }
    }
}
