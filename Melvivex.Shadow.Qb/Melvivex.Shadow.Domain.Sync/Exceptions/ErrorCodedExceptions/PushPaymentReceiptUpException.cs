/*
 * Describes a failure for display without holding the text itself: the message, error code and
 * help link each come from a call into DisplayableExceptionInformationDictionary with
 * PushPaymentReceiptUpException as the key type and this instance as input.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class PushPaymentReceiptUpException : Exception, IDisplayableException
    {
        public PushPaymentReceiptUpException() { }
        public PushPaymentReceiptUpException(string message) : base(message) { }
        public PushPaymentReceiptUpException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Rebuilds the exception from a SerializationInfo, as runtime serialization of a
        /// Serializable exception requires.
        /// </summary>
        protected PushPaymentReceiptUpException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                // Nothing is cached, so each read calls the lookup again.
                return DisplayableExceptionInformationDictionary.GetErrorMessage<PushPaymentReceiptUpException>(this);
            }
        }

        public string ErrorCode
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorCode<PushPaymentReceiptUpException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get 
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<PushPaymentReceiptUpException>(this);
            }
        }
    }
}
