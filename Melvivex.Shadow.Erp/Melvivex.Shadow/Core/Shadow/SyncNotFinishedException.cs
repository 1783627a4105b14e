/*
 * Defines a serializable exception type for a sync that has not finished; its constructors add
 * nothing to Exception, so callers can catch this case by its type.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Core.Shadow
{
    /// <summary>   An exception indicating that sync process has not finished. </summary>
    [Serializable]
    public class SyncNotFinishedException : Exception
    {
        public SyncNotFinishedException()
        {
        }

        public SyncNotFinishedException(string message) : base(message)
        {
        }

        public SyncNotFinishedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data; being protected, derived types can call it
        /// too.
        /// </summary>
        protected SyncNotFinishedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
