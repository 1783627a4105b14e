/*
 * A search request naming the search, its parameters as string pairs, and optional paging through
 * IPageable.
 */
namespace Melvivex.Api
{
    using System;
    using System.Collections.Generic;

    using Melvivex.Api.Interfaces;

    public class SearchResultsGetRepresentation : Resource, IPageable
    {
        public string SearchName { get; set; }

        /// <summary>
        /// Marked obsolete, so the compiler warns callers to use SearchParameters instead.
        /// </summary>
        [Obsolete("Use SearchParameters instead")]
        public string SearchPhrase { get; set; }

        public Dictionary<string, string> SearchParameters { get; set; }

        public int? Page { get; set; }

        public int? PageSize { get; set; }
    }
}
