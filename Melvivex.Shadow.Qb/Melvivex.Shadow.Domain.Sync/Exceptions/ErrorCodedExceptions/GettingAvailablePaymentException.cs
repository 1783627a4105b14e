/*
 * Wraps a failure so it can be shown to a user: the message, error code and help link are not
 * fields but calls into DisplayableExceptionInformationDictionary, typed by
 * GettingAvailablePaymentException and passed this instance.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class GettingAvailablePaymentException : Exception, IDisplayableException
    {
        public GettingAvailablePaymentException() { }
        public GettingAvailablePaymentException(string message) : base(message) { }
        /// <summary>
        /// Keeps the original failure as InnerException; the lookups receive the whole instance,
        /// inner exception included.
        /// </summary>
        public GettingAvailablePaymentException(string message, Exception innerException) : base(message, innerException) { }
        protected GettingAvailablePaymentException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorMessage<GettingAvailablePaymentException>(this);
            }
        }

        public string ErrorCode
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorCode<GettingAvailablePaymentException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                // Like the other two getters, this recomputes its value on each read.
                return DisplayableExceptionInformationDictionary.GetHelpLink<GettingAvailablePaymentException>(this);
            }
        }

        
    }
}
