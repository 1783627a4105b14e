/*
 * A page of typed resources with counts, paging values and neighbour links, serving both the typed
 * and untyped collection interfaces.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;
    using System.Linq;

    public class ResourceCollection<TResource> : Resource, IResourceCollection<TResource>
        where TResource : IResource
    {
        public long TotalCount { get; set; }

        public int Page { get; set; }

        public int PageSize { get; set; }

        public IList<TResource> Items { get; private set; }

        public string PreviousUrl { get; set; }

        public string NextUrl { get; set; }

        IList<IResource> IResourceCollection.Items
        {
            get
            {
                // Builds a new list on each call, so adding to it leaves the typed Items
                // untouched; OfType also drops null entries.
                return this.Items.OfType<IResource>().ToList();
            }
        }

        public ResourceCollection()
        {
            Items = new List<TResource>();
        }

        public ResourceCollection(IEnumerable<TResource> list)
        {
            // Copies the input into a new list; passing null throws from the List constructor.
            this.Items = new List<TResource>(list);
        }
    }
}
