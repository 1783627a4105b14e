using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Core.Shadow.Logging
{
    /// <summary>
    /// Unable to sync exception
    /// </summary>
    /// <seealso cref="System.Exception" />
    [Serializable]
    public class UnableToSyncException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnableToSyncException"/> class.
        /// </summary>
        public UnableToSyncException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnableToSyncException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public UnableToSyncException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnableToSyncException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.
        /// If the <paramref name="innerException" /> parameter is not a null reference,
        /// the current exception is raised in a <see langword="catch" /> block that
        /// handles the inner exception.</param>
        public UnableToSyncException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnableToSyncException" /> class with serialized data.
        /// </summary>
        /// <param name="info">
        /// The object that holds the serialized object data.
        /// </param>
        /// <param name="context">
        /// The contextual information about the source or destination.
        /// </param>
        protected UnableToSyncException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
