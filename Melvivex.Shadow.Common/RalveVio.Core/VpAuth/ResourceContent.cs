using System.Net.Http;
using System.Text;
using Melvivex.Api;
using Newtonsoft.Json;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// A request body holding a resource as JSON.
    /// </summary>
    public class ResourceContent : StringContent
    {
        public ResourceContent(Resource resource)
            : base(JsonConvert.SerializeObject(resource), Encoding.UTF8, "application/json")
        {
        }
    }
}
