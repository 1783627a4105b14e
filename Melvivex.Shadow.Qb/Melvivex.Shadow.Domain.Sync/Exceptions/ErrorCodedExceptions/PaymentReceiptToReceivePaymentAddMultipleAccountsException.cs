/*
 * Presents a failure for display: the message for the user, the error code and the help link are
 * each produced by DisplayableExceptionInformationDictionary when read, with
 * PaymentReceiptToReceivePaymentAddMultipleAccountsException as the type argument and the instance
 * as input.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class PaymentReceiptToReceivePaymentAddMultipleAccountsException : Exception, IDisplayableException
    {
        public PaymentReceiptToReceivePaymentAddMultipleAccountsException() { }
        public PaymentReceiptToReceivePaymentAddMultipleAccountsException(string message) : base(message) { }
        /// <summary>
        /// Carries a cause along as InnerException, kept apart from the display text that the
        /// lookups produce.
        /// </summary>
        public PaymentReceiptToReceivePaymentAddMultipleAccountsException(string message, Exception innerException) : base(message, innerException) { }
        protected PaymentReceiptToReceivePaymentAddMultipleAccountsException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                // Fixed to this class as the type argument, not GetType(), so derived types share
                // this class's entry in the dictionary.
                return DisplayableExceptionInformationDictionary.GetErrorMessage<PaymentReceiptToReceivePaymentAddMultipleAccountsException>(this);
            }
        }

        public string ErrorCode
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorCode<PaymentReceiptToReceivePaymentAddMultipleAccountsException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<PaymentReceiptToReceivePaymentAddMultipleAccountsException>(this);
            }
        }
    }
}
