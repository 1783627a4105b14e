/*
 * Exposes a user-facing error message, an error code and a help link through
 * IDisplayableException, on top of the standard set of constructors. Each property forwards to
 * DisplayableExceptionInformationDictionary, naming this class as the type argument and passing
 * this instance, and caches nothing.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class UnableToPushInvalidPaymentReceiptException : Exception, IDisplayableException
    {
        public UnableToPushInvalidPaymentReceiptException()
        {
        }

        public UnableToPushInvalidPaymentReceiptException(string message)
            : base(message)
        {
        }

        public UnableToPushInvalidPaymentReceiptException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the runtime recreate this Serializable exception; there are no added fields to
        /// restore.
        /// </summary>
        protected UnableToPushInvalidPaymentReceiptException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            // Recomputed on every get by a fresh call to the lookup.
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<UnableToPushInvalidPaymentReceiptException>(this); }
        }

        public string ErrorCode
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<UnableToPushInvalidPaymentReceiptException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<UnableToPushInvalidPaymentReceiptException>(this); }
        }
    }
}
