/*
 * Carries a response's status code and description as text.
 */
namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public class VpResponseInfo
    {
        public string StatusCode { get; set; }
        public string StatusDescription { get; set; }
    }
}
