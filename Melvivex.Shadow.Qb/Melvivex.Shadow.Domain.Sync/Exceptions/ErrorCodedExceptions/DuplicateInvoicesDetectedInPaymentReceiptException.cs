/*
 * Reports a failure in a form ready for display, with the user-facing message, error code and help
 * link each looked up on demand from DisplayableExceptionInformationDictionary, keyed by
 * DuplicateInvoicesDetectedInPaymentReceiptException and given the instance itself.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    /// <summary>
    /// Marked for runtime serialization, which also uses the protected constructor below to restore
    /// an instance.
    /// </summary>
    [Serializable]
    public class DuplicateInvoicesDetectedInPaymentReceiptException : Exception, IDisplayableException
    {
        public DuplicateInvoicesDetectedInPaymentReceiptException() { }
        public DuplicateInvoicesDetectedInPaymentReceiptException(string message) : base(message) { }
        public DuplicateInvoicesDetectedInPaymentReceiptException(string message, Exception innerException) : base(message, innerException) { }
        protected DuplicateInvoicesDetectedInPaymentReceiptException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                // The type argument names this class rather than coming from GetType(), so a
                // subclass instance still resolves to this class's entry.
                return DisplayableExceptionInformationDictionary.GetErrorMessage<DuplicateInvoicesDetectedInPaymentReceiptException>(this);
            }
        }

        public string ErrorCode
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorCode<DuplicateInvoicesDetectedInPaymentReceiptException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<DuplicateInvoicesDetectedInPaymentReceiptException>(this);
            }
        }

        
    }
}
