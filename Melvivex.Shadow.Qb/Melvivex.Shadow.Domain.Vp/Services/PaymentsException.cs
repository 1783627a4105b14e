/*
 * Exception for payment errors; each constructor adds no fields and passes its arguments straight
 * to the matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Vp.Services
{
    [Serializable]
    public class PaymentsException : Exception
    {
        public PaymentsException() { }

        public PaymentsException(string message) : base(message) { }

        public PaymentsException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Lets serializers restore the exception from stored data, as [Serializable] requires.
        /// </summary>
        protected PaymentsException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
    }
}
