/*
 * Reports an error that is shown to the user and that also offers guidance, via
 * IDisplayableException and IActionableException. Message, error code and help link are asked of
 * DisplayableExceptionInformationDictionary; display name and instructions are asked of
 * ActionableExceptionInformationDictionary. Each getter sends this class as the type argument plus
 * the instance, and keeps no result between reads.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class QuickBooksTransactionInUseMarkPaymentSentException : Exception, IDisplayableException, IActionableException
    {
        public QuickBooksTransactionInUseMarkPaymentSentException()
        {
        }

        public QuickBooksTransactionInUseMarkPaymentSentException(string message)
            : base(message)
        {
        }

        public QuickBooksTransactionInUseMarkPaymentSentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected QuickBooksTransactionInUseMarkPaymentSentException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<QuickBooksTransactionInUseMarkPaymentSentException>(this); }
        }

        public string ErrorCode
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<QuickBooksTransactionInUseMarkPaymentSentException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<QuickBooksTransactionInUseMarkPaymentSentException>(this); }
        }

        /// <summary>
        /// Comes from the actionable lookup rather than the displayable one used above, so both
        /// lookups are asked about this class.
        /// </summary>
        public string ExceptionDisplayName
        {
            get { return ActionableExceptionInformationDictionary.GetDisplayName<QuickBooksTransactionInUseMarkPaymentSentException>(this); }
        }

        /// <summary>
        /// Returns the lookup's list directly; each read makes a fresh call.
        /// </summary>
        public List<string> Instructions
        {
            get { return ActionableExceptionInformationDictionary.GetInstructions<QuickBooksTransactionInUseMarkPaymentSentException>(this); }
        }
    }
}
