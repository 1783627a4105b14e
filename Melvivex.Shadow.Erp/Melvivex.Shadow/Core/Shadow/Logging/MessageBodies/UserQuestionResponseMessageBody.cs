/*
 * Holds a question, the user's response text and a confirmation flag, with no telemetry output.
 */
namespace Melvivex.Shadow.Core.Shadow.Logging.MessageBodies
{
    public class UserQuestionResponseMessageBody
    {
        public string UserResponse { get; set; }

        public string Question { get; set; }

        public bool DidConfirm { get; set; }
    }
}
