/*
 * Wraps the collection of error messages returned together.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    public class ErrorResponse
    {
        public ErrorResponse()
        {
            // Starting with an empty list lets callers add messages without a null check.
            this.Messages = new List<ErrorMessage>();
        }

        public ICollection<ErrorMessage> Messages { get; set; }
    }
}
