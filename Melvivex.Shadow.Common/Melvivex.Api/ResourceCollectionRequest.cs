/*
 * A paged, sortable request; the constructor presets page 1 and page size 50, which callers can
 * override.
 */
namespace Melvivex.Api
{
    using System.Diagnostics.CodeAnalysis;

    public class ResourceCollectionRequest : ResourceRequest
    {
        public int PageSize { get; set; }

        public int Page { get; set; }

        public string Sort { get; set; }

        public const int DefaultPage = 1;

        public const int DefaultPageSize = 50;

        public ResourceCollectionRequest()
        {
            this.Page = DefaultPage;
            this.PageSize = DefaultPageSize;
        }
    }
}
