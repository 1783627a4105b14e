/*
 * Marks an error for display to the user through IDisplayableException. Nothing beyond Exception's
 * own state is stored: the message, error code and help link are looked up in
 * DisplayableExceptionInformationDictionary on every read, keyed by this class as the type
 * argument and given the instance.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class VoidPaymentException : Exception, IDisplayableException
    {
        public VoidPaymentException()
        {
        }

        public VoidPaymentException(string message)
            : base(message)
        {
        }

        public VoidPaymentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected VoidPaymentException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<VoidPaymentException>(this); }
        }

        public string ErrorCode
        {
            // Each read repeats the lookup; no value is kept on the instance.
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<VoidPaymentException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<VoidPaymentException>(this); }
        }
    }
}
