/*
 * Defines the exception raised when the API gateway cannot be used. It can carry an HTTP status
 * code that survives binary serialization through the serialization constructor and GetObjectData.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.ApiGateway
{
    [Serializable]
    public class ApiConnectionException : Exception
    {
        public ApiConnectionException() { }

        public ApiConnectionException(string message) 
            : base(message) { }

        public ApiConnectionException(string message, int statusCode)
            : base(message)
        {
            this.StatusCode = statusCode;
        }

        public ApiConnectionException(string message, Exception innerException)
            : base(message, innerException) { }

        protected ApiConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Reads the value back from the same "StatusCode" key that GetObjectData writes, so
            // both key names must stay identical.
            this.StatusCode = info.GetInt32("StatusCode");
        }

        /// <summary>
        /// Stays 0 unless it is set by the (string, int) constructor or by deserialization.
        /// </summary>
        public int StatusCode { get; private set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("StatusCode", this.StatusCode);
        }
    }
}
