/*
 * Declares a serializable exception that adds no state of its own, so the message and inner
 * exception are held by the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Client.Integration.Workflow
{
    [Serializable]
    public class AutoSyncCancellationException : Exception
    {
        public AutoSyncCancellationException()
        {
        }

        public AutoSyncCancellationException(string message)
            : base(message)
        {
        }

        public AutoSyncCancellationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Called during deserialization so the base class can restore its stored fields from info.
        /// </summary>
        protected AutoSyncCancellationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
