/*
 * Signals a failure as a displayable exception; its message for the user, error code and help link
 * are fetched on each property read from DisplayableExceptionInformationDictionary, with
 * AssignDetailsToBillException as the type argument and the current instance passed in.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class AssignDetailsToBillException : Exception, IDisplayableException
    {
        public AssignDetailsToBillException() { }
        /// <summary>
        /// The text given here becomes Exception.Message, which is separate from
        /// UserFriendlyErrorMessage; that property comes from the lookup instead.
        /// </summary>
        public AssignDetailsToBillException(string message) : base(message) { }
        public AssignDetailsToBillException(string message, Exception innerException) : base(message, innerException) { }
        protected AssignDetailsToBillException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorMessage<AssignDetailsToBillException>(this);
            }
        }

        public string ErrorCode
        {
            get
            {
                // No result is cached, so every read repeats the lookup.
                return DisplayableExceptionInformationDictionary.GetErrorCode<AssignDetailsToBillException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<AssignDetailsToBillException>(this);
            }
        }

        
    }
}
