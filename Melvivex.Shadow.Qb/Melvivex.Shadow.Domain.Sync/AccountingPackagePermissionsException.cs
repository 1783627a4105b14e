/*
 * An exception for sync failures over accounting package permissions that carries an optional
 * OperationDescription through serialization, written by GetObjectData and read back by the
 * protected constructor under the same key.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync
{
    [Serializable]
    public class AccountingPackagePermissionsException : Exception
    {
        /// <summary>
        /// The public constructors leave OperationDescription null until a caller sets it.
        /// </summary>
        public AccountingPackagePermissionsException() { }

        public AccountingPackagePermissionsException(string message)
            : base(message)
        {
        }

        public AccountingPackagePermissionsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected AccountingPackagePermissionsException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            // The key must match the one in GetObjectData, or deserialization throws a
            // SerializationException.
            OperationDescription = serializationInfo.GetString("OperationDescription");
        }

        public string OperationDescription { get; set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call stores the message and inner exception before the extra field is
            // added.
            base.GetObjectData(info, context);
            info.AddValue("OperationDescription", OperationDescription);
        }
    }
}
