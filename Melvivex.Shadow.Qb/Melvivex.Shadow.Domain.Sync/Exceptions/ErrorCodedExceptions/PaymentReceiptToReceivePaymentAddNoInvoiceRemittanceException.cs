/*
 * Makes a failure displayable by deferring its user message, error code and help link to
 * DisplayableExceptionInformationDictionary; each getter calls the lookup with
 * PaymentReceiptToReceivePaymentAddNoInvoiceRemittanceException as the type and this instance as
 * the argument, and nothing is cached between reads.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class PaymentReceiptToReceivePaymentAddNoInvoiceRemittanceException : Exception, IDisplayableException
    {
        public PaymentReceiptToReceivePaymentAddNoInvoiceRemittanceException() { }
        /// <summary>
        /// The message here is Exception.Message; UserFriendlyErrorMessage does not return it
        /// directly but goes through the lookup.
        /// </summary>
        public PaymentReceiptToReceivePaymentAddNoInvoiceRemittanceException(string message) : base(message) { }
        public PaymentReceiptToReceivePaymentAddNoInvoiceRemittanceException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Restores an instance during runtime serialization; without it the Serializable attribute
        /// would not allow a full round trip.
        /// </summary>
        protected PaymentReceiptToReceivePaymentAddNoInvoiceRemittanceException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorMessage<PaymentReceiptToReceivePaymentAddNoInvoiceRemittanceException>(this);    
            }
        }

        public string ErrorCode
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorCode<PaymentReceiptToReceivePaymentAddNoInvoiceRemittanceException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<PaymentReceiptToReceivePaymentAddNoInvoiceRemittanceException>(this);
            }
        }

        
    }
}
