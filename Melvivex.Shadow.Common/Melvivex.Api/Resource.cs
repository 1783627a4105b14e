/*
 * Base resource with a settable string id and self URL.
 */
namespace Melvivex.Api
{
    public class Resource : IResource
    {
        public string Id { get; set; }

        public string SelfUrl { get; set; }
    }
}
