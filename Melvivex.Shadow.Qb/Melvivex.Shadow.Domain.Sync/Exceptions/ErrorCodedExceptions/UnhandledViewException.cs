/*
 * A displayable exception with the usual four constructors, one of them protected for
 * serialization. Its message, code and help-link properties forward each read to
 * DisplayableExceptionInformationDictionary, with this class as the generic argument and the
 * current instance.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class UnhandledViewException : Exception, IDisplayableException
    {
        public UnhandledViewException()
        {
        }

        public UnhandledViewException(string message)
            : base(message)
        {
        }

        public UnhandledViewException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Called by the runtime when a serialized instance is rebuilt; the class declares no
        /// fields, so the base does all the work.
        /// </summary>
        protected UnhandledViewException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<UnhandledViewException>(this); }
        }

        public string ErrorCode
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<UnhandledViewException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<UnhandledViewException>(this); }
        }
    }
}
