/*
 * Describes one page of a resource collection, with total count, paging values and neighbour-page
 * URLs, in untyped and typed forms.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    public interface IResourceCollection : IResource
    {
        long TotalCount { get; set; }

        int Page { get; set; }

        int PageSize { get; set; }

        IList<IResource> Items { get; }

        string PreviousUrl { get; set; }

        string NextUrl { get; set; }
    }

    public interface IResourceCollection<TResource> : IResourceCollection
        where TResource : IResource
    {
        /// <summary>
        /// Hides the untyped Items with a typed list, so implementers must supply both.
        /// </summary>
        new IList<TResource> Items { get; }
    }
}
