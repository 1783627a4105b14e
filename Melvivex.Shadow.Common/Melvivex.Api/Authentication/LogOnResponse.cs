namespace Melvivex.Api.Authentication
{
    using System.Collections.Generic;

    /// <summary>
    /// Login User Response. If the user did not supply the credentials
    /// used to log in then UserSecureContainerId will be populated.
    /// </summary>
    public class LogOnResponse : Resource
    {
        /// <summary>
        /// Gets or sets a value that identifies what action is being required
        /// </summary>
        public AuthenticationAction ActionRequired { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates why an authentication update failed.
        /// </summary>
        public AuthenticationFailureReason FailureReason { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user was successfully authenticated
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Obsoleted in favor of SessionResource.SessionToken
        /// </summary>
        /// <remarks>
        /// A unique identifier for the new SffSession, a GUID. This is also used to
        /// represent authorization to resources. If this response is from a security
        /// challenge then a guest session may be provided. This authorization token can only
        /// be used to submit challenges related to their status and then must remove the
        /// token so a real session will be provided.
        /// </remarks>
        public string Token { get; set; }

        /// <summary>
        /// The security questions of the user and their corresponding answers. The answers are encrypted
        /// </summary>
        public List<SecurityQuestionResource> SecurityQuestions { get; set; }

        /// <summary>
        /// Obsoleted in favor of SecurityQuestions
        /// </summary>
        /// <remarks>
        /// The first challenge in the SecurityQuestions. The answer(s) must be provided to log in via the
        /// securityAnswer1 and securityAnswer2
        /// </remarks>
        public string SecurityQuestion1 { get; set; }

        /// <summary>
        /// Obsoleted in favor of SecurityQuestions
        /// </summary>
        /// <remarks>
        /// The second challenge in the SecurityQuestions. The answer(s) must be provided to log in via the
        /// securityAnswer1 and securityAnswer2
        /// </remarks>
        public string SecurityQuestion2 { get; set; }
    }
}
