/*
 * Gives a failure its display text indirectly: UserFriendlyErrorMessage, ErrorCode and
 * MelvivexHelpLink each forward this instance to DisplayableExceptionInformationDictionary, keyed
 * by PaymentReceiptToReceivePaymentAddNullRemittanceException, and return what comes back.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class PaymentReceiptToReceivePaymentAddNullRemittanceException : Exception, IDisplayableException
    {
        /// <summary>
        /// Without a message, Exception.Message holds the framework's default text, while the
        /// display properties still come from the lookup.
        /// </summary>
        public PaymentReceiptToReceivePaymentAddNullRemittanceException() { }
        public PaymentReceiptToReceivePaymentAddNullRemittanceException(string message) : base(message) { }
        public PaymentReceiptToReceivePaymentAddNullRemittanceException(string message, Exception innerException) : base(message, innerException) { }
        protected PaymentReceiptToReceivePaymentAddNullRemittanceException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorMessage<PaymentReceiptToReceivePaymentAddNullRemittanceException>(this);
            }
            
        }

        public string ErrorCode
        {
            get
            {
                // Since the key is this class and not the runtime type, a subclass gets the same
                // code as this class.
                return DisplayableExceptionInformationDictionary.GetErrorCode<PaymentReceiptToReceivePaymentAddNullRemittanceException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<PaymentReceiptToReceivePaymentAddNullRemittanceException>(this);
            }
        }

        
    }
}
