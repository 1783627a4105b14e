/*
 * Signals a failure meant for display through IDisplayableException, with the standard message and
 * inner-exception constructors. Its three properties hold no values; each read forwards this class
 * as the type argument, plus the instance, to DisplayableExceptionInformationDictionary.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class QuickBooksConnectionClosedViewException : Exception, IDisplayableException
    {
        public QuickBooksConnectionClosedViewException()
        {
        }

        public QuickBooksConnectionClosedViewException(string message)
            : base(message)
        {
        }

        public QuickBooksConnectionClosedViewException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected QuickBooksConnectionClosedViewException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            // The type argument has to name this exact class. A copy that kept another class's
            // name here would query the dictionary for that other type.
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<QuickBooksConnectionClosedViewException>(this); }
        }

        public string ErrorCode
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<QuickBooksConnectionClosedViewException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<QuickBooksConnectionClosedViewException>(this); }
        }
    }
}
