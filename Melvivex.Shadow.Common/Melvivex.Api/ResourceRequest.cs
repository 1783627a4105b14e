/*
 * Base request with embed tokens and a content type.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    public class ResourceRequest : IResourceRequest
    {
        public IEnumerable<string> EmbedTokens { get; set; }

        public string ContentType { get; set; }
    }
}
