/*
 * A displayable exception that the sync code can raise and catch by type. The standard message and
 * inner-exception constructors pass through to Exception. Each of the three display properties
 * asks DisplayableExceptionInformationDictionary on every read, naming this class as the type
 * argument and passing the instance.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class VoidingMelvivexBillsException : Exception, IDisplayableException
    {
        public VoidingMelvivexBillsException()
        {
        }

        public VoidingMelvivexBillsException(string message)
            : base(message)
        {
        }

        public VoidingMelvivexBillsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor required for this Serializable exception; the class declares
        /// no fields, so the base restores everything.
        /// </summary>
        protected VoidingMelvivexBillsException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<VoidingMelvivexBillsException>(this); }
        }

        public string ErrorCode
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<VoidingMelvivexBillsException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<VoidingMelvivexBillsException>(this); }
        }
    }
}
