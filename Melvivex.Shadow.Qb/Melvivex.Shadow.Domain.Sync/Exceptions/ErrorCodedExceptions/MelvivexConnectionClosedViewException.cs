/*
 * Signals a failure that the user is meant to see, and pairs the usual message and inner-exception
 * constructors with three read-only properties for display. None of them stores anything: each
 * read passes this class as the type argument and the instance itself to
 * DisplayableExceptionInformationDictionary, and returns its answer.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class MelvivexConnectionClosedViewException : Exception, IDisplayableException
    {
        public MelvivexConnectionClosedViewException()
        {
        }

        public MelvivexConnectionClosedViewException(string message)
            : base(message)
        {
        }

        public MelvivexConnectionClosedViewException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the runtime serializer rebuild an instance of this Serializable type; the class has
        /// no fields of its own, so the base constructor restores all state.
        /// </summary>
        protected MelvivexConnectionClosedViewException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<MelvivexConnectionClosedViewException>(this); }
        }

        public string ErrorCode
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<MelvivexConnectionClosedViewException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<MelvivexConnectionClosedViewException>(this); }
        }
    }
}
