/*
 * Carries an error meant for display and follows the usual set of exception constructors. The
 * message, error code and help link are resolved afresh on each get through
 * DisplayableExceptionInformationDictionary, using this class as the type argument and passing the
 * instance.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class SendPaymentException : Exception, IDisplayableException
    {
        public SendPaymentException()
        {
        }

        public SendPaymentException(string message)
            : base(message)
        {
        }

        public SendPaymentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Used by the runtime to rebuild this Serializable exception; the base handles all state,
        /// since none is added here.
        /// </summary>
        protected SendPaymentException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<SendPaymentException>(this); }
        }

        public string ErrorCode
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<SendPaymentException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<SendPaymentException>(this); }
        }
    }
}
