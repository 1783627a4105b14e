/*
 * Implements IDisplayableException, obtaining the message, error code and help link on each read
 * from DisplayableExceptionInformationDictionary with QuickBooksClosedConnectionException as the
 * type argument and the instance as input.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class QuickBooksClosedConnectionException : Exception, IDisplayableException
    {
        public QuickBooksClosedConnectionException() { }
        public QuickBooksClosedConnectionException(string message) : base(message) { }
        public QuickBooksClosedConnectionException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Lets runtime serialization restore the exception, as the Serializable attribute on the
        /// class requires.
        /// </summary>
        protected QuickBooksClosedConnectionException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorMessage<QuickBooksClosedConnectionException>(this);
            }
        }

        public string ErrorCode
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorCode<QuickBooksClosedConnectionException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                // Like the two getters above, this has no backing field and returns the lookup's
                // result as is.
                return DisplayableExceptionInformationDictionary.GetHelpLink<QuickBooksClosedConnectionException>(this);
            }
        }

        
    }
}
