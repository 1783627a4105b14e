namespace Melvivex.Api
{
    using System.Collections.Generic;

    /// <summary>
    /// Carries the answers and new password for the final reset step.
    /// </summary>
    public class ResetPasswordResource : Resource
    {
        public string Email { get; set; }

        /// <summary>
        /// The security questions of the user and their corresponding answers. The answers are encrypted
        /// </summary>
        public List<SecurityQuestionResource> SecurityQuestions { get; set; }

        public string AuthorizationToken { get; set; }

        public string NewPassword { get; set; }
    }
}
