/*
 * Inherits the search request fields and adds the grouped result categories.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    using Melvivex.Api.Search;

    public class SearchResultsGetResponseRepresentation : SearchResultsGetRepresentation
    {
        public ICollection<SearchResultGroup> ResultCategories { get; set; }
    }
}
