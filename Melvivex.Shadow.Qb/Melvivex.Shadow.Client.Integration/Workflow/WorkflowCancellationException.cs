/*
 * Declares a serializable exception type whose constructors each forward straight to the matching
 * base Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Client.Integration.Workflow
{
    [Serializable]
    public class WorkflowCancellationException : Exception
    {
        public WorkflowCancellationException() : base()
        {
        }

        public WorkflowCancellationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure as InnerException so callers can see what led to this
        /// exception.
        /// </summary>
        public WorkflowCancellationException(string message, Exception inner) : base(message, inner)
        {
        }

        protected WorkflowCancellationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
