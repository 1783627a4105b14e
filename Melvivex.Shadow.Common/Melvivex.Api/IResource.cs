/*
 * A resource's minimal contract: a string id and its own URL.
 */
namespace Melvivex.Api
{
    public interface IResource
    {
        string Id { get; set; }

        string SelfUrl { get; set; }
    }
}
