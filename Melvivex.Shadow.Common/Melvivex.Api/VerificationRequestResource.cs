/*
 * Carries the authorization token for a verification request.
 */
namespace Melvivex.Api
{
    public class VerificationRequestResource : Resource
    {
        public string AuthorizationToken { get; set; }
    }
}
