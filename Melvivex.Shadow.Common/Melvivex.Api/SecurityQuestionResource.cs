namespace Melvivex.Api
{
    /// <summary>
    /// Security question information
    /// </summary>
    public class SecurityQuestionResource : Resource
    {
        /// <summary>
        /// The actual question for security
        /// </summary>
        public string Question { get; set; }

        /// <summary>
        /// The answer to the security question
        /// </summary>
        public string Answer { get; set; }
    }
}
