/*
 * Serializable exception type with no members of its own; each constructor passes its arguments to
 * the matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Extensions
{
    [Serializable]
    public class InnerExceptionNotFoundResult : Exception
    {
        public InnerExceptionNotFoundResult()
        {
        }

        public InnerExceptionNotFoundResult(string message) : base(message)
        {
        }

        public InnerExceptionNotFoundResult(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Used by the runtime to rebuild the exception during deserialization, as the Serializable
        /// attribute expects.
        /// </summary>
        protected InnerExceptionNotFoundResult(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
