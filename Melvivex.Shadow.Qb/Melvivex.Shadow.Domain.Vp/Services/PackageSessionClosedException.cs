/*
 * Exception for a closed package session; its constructors add no state and pass message and inner
 * exception straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Vp.Services
{
    [Serializable]
    public class PackageSessionClosedException : Exception
    {
        public PackageSessionClosedException() { }
        public PackageSessionClosedException(string message) : base(message) { }
        public PackageSessionClosedException(string message, Exception ex) : base(message, ex) { }
        /// <summary>
        /// Rebuilds the exception from serialized data, which the [Serializable] attribute relies
        /// on.
        /// </summary>
        protected PackageSessionClosedException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
