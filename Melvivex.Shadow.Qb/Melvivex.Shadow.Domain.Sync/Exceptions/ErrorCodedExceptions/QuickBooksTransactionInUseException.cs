/*
 * Carries a displayable error through IDisplayableException. Each of the three properties computes
 * its value on every get by calling DisplayableExceptionInformationDictionary with this class as
 * the type argument and with this instance, so nothing is cached on the object.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class QuickBooksTransactionInUseException : Exception, IDisplayableException
    {
        public QuickBooksTransactionInUseException()
        {
        }

        public QuickBooksTransactionInUseException(string message)
            : base(message)
        {
        }

        public QuickBooksTransactionInUseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected QuickBooksTransactionInUseException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<QuickBooksTransactionInUseException>(this); }
        }

        public string ErrorCode
        {
            // This must name this class in the type argument; changing it would make the code
            // lookup answer for a different exception type.
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<QuickBooksTransactionInUseException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<QuickBooksTransactionInUseException>(this); }
        }
    }
}
