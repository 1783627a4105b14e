/*
 * Defines a serializable exception type for failed data processing; each constructor passes
 * straight to Exception, so callers can catch this failure by its type alone.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Core.Shadow
{
    /// <summary>   An exception indicating that processing of data has failed. </summary>
    [Serializable]
    public class DataProcessingException : Exception
    {
        public DataProcessingException()
        {
        }

        public DataProcessingException(string message)
            : base(message)
        {
        }

        public DataProcessingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, as a type marked Serializable needs when it
        /// is deserialized.
        /// </summary>
        protected DataProcessingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
