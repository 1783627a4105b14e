namespace Melvivex.Api.Authentication
{
    /// <summary>
    /// Request for login with email verification
    /// </summary>
    public class PostSecurityChallengeRequest : ResourceRequest
    {
        /// <summary>
        /// Answer to a security challenge
        /// </summary>
        public string SecurityAnswer1 { get; set; }

        /// <summary>
        /// Answer to a second security challenge
        /// </summary>
        public string SecurityAnswer2 { get; set; }
    }
}
