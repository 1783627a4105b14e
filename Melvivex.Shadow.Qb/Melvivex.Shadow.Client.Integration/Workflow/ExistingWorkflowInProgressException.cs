/*
 * Declares a serializable exception with no extra state, offering the standard parameterless,
 * message and message-plus-cause constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Client.Integration.Workflow
{
    [Serializable]
    public class ExistingWorkflowInProgressException : Exception
    {
        public ExistingWorkflowInProgressException()
        {
        }

        public ExistingWorkflowInProgressException(string message) : base(message)
        {
        }

        public ExistingWorkflowInProgressException(string message, Exception innerException) :base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor: the type has no fields of its own, so the base class
        /// rebuilds it entirely from info.
        /// </summary>
        protected ExistingWorkflowInProgressException(SerializationInfo info, StreamingContext context)
            :base(info, context)
        {
        }
    }
}
