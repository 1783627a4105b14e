/*
 * Carries the free-text justification that goes with an action.
 */
namespace Melvivex.Api
{
    public class JustificationActionResource : Resource
    {
        public string Justification { get; set; }
    }
}
