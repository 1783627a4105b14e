/*
 * Carries user-facing error details for a failure without storing any of them: each of its three
 * string properties is computed on every read by handing this instance to a static lookup in
 * DisplayableExceptionInformationDictionary keyed by ActionableViewException.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class ActionableViewException : Exception, IDisplayableException
    {
        public ActionableViewException() { }
        public ActionableViewException(string message) : base(message) { }
        public ActionableViewException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Runtime serialization, enabled by the Serializable attribute above, calls this
        /// constructor to restore the base Exception fields when an instance is rebuilt.
        /// </summary>
        protected ActionableViewException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorMessage<ActionableViewException>(this);
            }
        }

        public string ErrorCode
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorCode<ActionableViewException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<ActionableViewException>(this);
            }
        }

    }
}
