/*
 * Makes a failure displayable: UserFriendlyErrorMessage, ErrorCode and MelvivexHelpLink each pass
 * this instance to DisplayableExceptionInformationDictionary, keyed by
 * PutPaymentReceiptResolveDomainFailureException, and return the result unchanged.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class PutPaymentReceiptResolveDomainFailureException : Exception, IDisplayableException
    {
        /// <summary>
        /// With no arguments, Exception.Message gets the framework's default text; the display
        /// properties are unaffected because they come from the lookup.
        /// </summary>
        public PutPaymentReceiptResolveDomainFailureException() { }
        public PutPaymentReceiptResolveDomainFailureException(string message) : base(message) { }
        /// <summary>
        /// Preserves the original cause as InnerException, which the lookups can reach through the
        /// instance.
        /// </summary>
        public PutPaymentReceiptResolveDomainFailureException(string message, Exception innerException) : base(message, innerException) { }
        protected PutPaymentReceiptResolveDomainFailureException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorMessage<PutPaymentReceiptResolveDomainFailureException>(this);
            }
        }

        public string ErrorCode
        {
            get
            {
                // Keyed by this class rather than the runtime type.
                return DisplayableExceptionInformationDictionary.GetErrorCode<PutPaymentReceiptResolveDomainFailureException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<PutPaymentReceiptResolveDomainFailureException>(this);
            }
        }    
    }
}
