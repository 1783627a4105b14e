/*
 * Signals a failure with user-facing details attached: each display property calls
 * DisplayableExceptionInformationDictionary with PostPaymentsMelvivexPlatformException as the type
 * argument and this instance, so the text, code and link live outside the class.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class PostPaymentsMelvivexPlatformException : Exception, IDisplayableException
    {
        public PostPaymentsMelvivexPlatformException() { }
        public PostPaymentsMelvivexPlatformException(string message) : base(message) { }
        /// <summary>
        /// Keeps the underlying cause as InnerException; the lookups can see it since they receive
        /// the instance.
        /// </summary>
        public PostPaymentsMelvivexPlatformException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Used by runtime serialization to rebuild a serialized instance.
        /// </summary>
        protected PostPaymentsMelvivexPlatformException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorMessage<PostPaymentsMelvivexPlatformException>(this);
            }
        }

        public string ErrorCode
        {
            get
            {
                // Computed on each read, like the other getters.
                return DisplayableExceptionInformationDictionary.GetErrorCode<PostPaymentsMelvivexPlatformException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<PostPaymentsMelvivexPlatformException>(this);
            }
        }

        
    }
}
