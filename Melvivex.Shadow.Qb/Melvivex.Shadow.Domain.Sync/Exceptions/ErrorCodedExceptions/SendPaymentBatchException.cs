/*
 * A displayable exception whose three properties are fetched, not stored. Every read of the
 * message, error code or help link calls DisplayableExceptionInformationDictionary with this class
 * as the type argument and with this instance, and returns the result unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class SendPaymentBatchException : Exception, IDisplayableException
    {
        public SendPaymentBatchException()
        {
        }

        public SendPaymentBatchException(string message)
            : base(message)
        {
        }

        public SendPaymentBatchException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SendPaymentBatchException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<SendPaymentBatchException>(this); }
        }

        public string ErrorCode
        {
            // Keep this type argument in step with the class name. If it named another exception,
            // the error code would come from that type's lookup.
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<SendPaymentBatchException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<SendPaymentBatchException>(this); }
        }
    }
}
