/*
 * Records whether terms are accepted; null leaves it unset.
 */
namespace Melvivex.Api
{
    public class TermsResource : Resource
    {
        public bool? Accepted { get; set; }
    }
}
