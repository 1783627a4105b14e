namespace Melvivex.Api
{
    /// <summary>
    /// Adds old and confirm password fields for a password change.
    /// </summary>
    public class UserProfilePatchRepresentation : UserProfileBaseResource
    {
        /// <summary>
        /// To reset a password (when possible), you must provide the old password.
        /// </summary>
        public string OldPassword { get; set; }

        /// <summary>
        /// When resetting a password, you must confirm it
        /// </summary>
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// Includes session information indicating the next login action is completed.
        /// Authorized session should not be populated in the response.
        /// </summary>
        public SessionResource Session { get; set; }
    }
}
