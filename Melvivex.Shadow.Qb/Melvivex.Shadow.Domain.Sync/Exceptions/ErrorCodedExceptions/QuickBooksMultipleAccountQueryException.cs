/*
 * A displayable exception with no state beyond what Exception keeps. Its message, error code and
 * help link are not stored but fetched from DisplayableExceptionInformationDictionary on every
 * read, keyed by this class as the generic argument and given the current instance.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class QuickBooksMultipleAccountQueryException : Exception, IDisplayableException
    {
        public QuickBooksMultipleAccountQueryException()
        {
        }

        public QuickBooksMultipleAccountQueryException(string message)
            : base(message)
        {
        }

        public QuickBooksMultipleAccountQueryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor the runtime uses for Serializable exceptions; the class adds
        /// no fields, so passing straight to the base is all it needs.
        /// </summary>
        protected QuickBooksMultipleAccountQueryException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<QuickBooksMultipleAccountQueryException>(this); }
        }

        public string ErrorCode
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<QuickBooksMultipleAccountQueryException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<QuickBooksMultipleAccountQueryException>(this); }
        }
    }
}
