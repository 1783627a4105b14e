/*
 * Defines a displayable exception whose message, error code and help link are resolved on each
 * read by DisplayableExceptionInformationDictionary, keyed by PushBillToMelvivexException and
 * handed the instance.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    /// <summary>
    /// Serializable together with the protected constructor below, so an instance can be written
    /// and later restored by runtime serialization.
    /// </summary>
    [Serializable]
    public class PushBillToMelvivexException : Exception, IDisplayableException
    {
        public PushBillToMelvivexException() { }
        public PushBillToMelvivexException(string message) : base(message) { }
        public PushBillToMelvivexException(string message, Exception innerException) : base(message, innerException) { }
        protected PushBillToMelvivexException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorMessage<PushBillToMelvivexException>(this);
            }
        }

        public string ErrorCode
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorCode<PushBillToMelvivexException>(this);
            }
        }

        /// <summary>
        /// Read-only with no backing field; its value is whatever the lookup returns.
        /// </summary>
        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<PushBillToMelvivexException>(this);
            }
        }


        
    }
}
