/*
 * Exception type for sync agent download failures, with the usual message and inner-exception
 * constructors plus the protected one the runtime uses when deserializing it.
 */
using System;

namespace Melvivex.Shadow.OAuth {
    [Serializable]
    public class DownloadAgentException : Exception {
        public DownloadAgentException() { }
        public DownloadAgentException(string message) : base(message) { }
        public DownloadAgentException(string message, Exception innerException) : base(message, innerException) { }
        protected DownloadAgentException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
