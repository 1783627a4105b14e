using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Dynamics
{
    /// <summary>
    /// A failure to reach or log in to Dynamics GP. StatusCode keys the message shown to the user
    /// (GPExceptionMessageDictionary).
    /// </summary>
    [Serializable]
    public class DynamicsGPException : Exception
    {
        public DynamicsGPException(string message, int statusCode) : base(message)
        {
            StatusCode = statusCode;
        }

        protected DynamicsGPException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            StatusCode = info.GetInt32("StatusCode");
        }

        public int StatusCode { get; private set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("StatusCode", StatusCode);
        }
    }
}
