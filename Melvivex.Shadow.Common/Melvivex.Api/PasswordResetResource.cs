/*
 * Carries a password reset: user name, new password, token, security questions and the step the
 * reset has reached.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    /// <summary>
    /// Status is nullable, so null stays distinct from EmailSent, the zero member.
    /// </summary>
    public enum PasswordResetStatus
    {
        EmailSent, SecurityQuestionsRequired, NewPasswordRequired
    }

    public class PasswordResetResource : Resource
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string AuthorizationToken { get; set; }

        public List<SecurityQuestionResource> SecurityQuestions { get; set; }

        public PasswordResetStatus? Status { get; set; }
    }
}
