/*
 * Provides a displayable exception type: the user message, error code and help link are not stored
 * but produced on every read by DisplayableExceptionInformationDictionary, with
 * PushBillsBatchToMelvivexException as the type argument and this instance passed in.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class PushBillsBatchToMelvivexException : Exception, IDisplayableException
    {
        public PushBillsBatchToMelvivexException() { }
        public PushBillsBatchToMelvivexException(string message) : base(message) { }
        /// <summary>
        /// The supplied message becomes Exception.Message, separate from the
        /// UserFriendlyErrorMessage that the lookup supplies; the cause becomes InnerException.
        /// </summary>
        public PushBillsBatchToMelvivexException(string message, Exception innerException) : base(message, innerException) { }
        protected PushBillsBatchToMelvivexException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorMessage<PushBillsBatchToMelvivexException>(this);
            }
        }

        public string ErrorCode
        {
            get
            {
                // The type argument is fixed to this class instead of GetType(), so subclasses map
                // to this class's code.
                return DisplayableExceptionInformationDictionary.GetErrorCode<PushBillsBatchToMelvivexException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<PushBillsBatchToMelvivexException>(this);
            }
        }

        
    }
}
