/*
 * A suggested company connection and its state.
 */
namespace Melvivex.Api
{
    /// <summary>
    /// Unspecified is zero; the later members follow as 1, 2 and 3.
    /// </summary>
    public enum SuggestedConnectionState
    {
        Unspecified = 0,
        Generated,
        Visited,
        Dismissed
    }

    public class SuggestedConnectionResource : Resource
    {
        public CompanyProfileResource Company { get; set; }
        public SuggestedConnectionState? State { get; set; }
    }
}
