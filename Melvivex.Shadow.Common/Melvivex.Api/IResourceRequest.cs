/*
 * The minimal request contract: the content type of the request.
 */
namespace Melvivex.Api
{
    public interface IResourceRequest
    {
        string ContentType { get; set; }
    }
}
