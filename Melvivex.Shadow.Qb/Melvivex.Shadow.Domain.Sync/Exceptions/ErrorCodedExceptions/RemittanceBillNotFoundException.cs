/*
 * An exception that exposes a display message, an error code and a help link by way of
 * IDisplayableException. Apart from the standard constructors, it only forwards: each property
 * read calls DisplayableExceptionInformationDictionary with this class as the generic argument and
 * the instance as input.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class RemittanceBillNotFoundException : Exception, IDisplayableException
    {
        public RemittanceBillNotFoundException()
        {
        }

        public RemittanceBillNotFoundException(string message)
            : base(message)
        {
        }

        public RemittanceBillNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor for this Serializable type; the base restores all state
        /// because the class adds no fields.
        /// </summary>
        protected RemittanceBillNotFoundException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<RemittanceBillNotFoundException>(this); }
        }

        public string ErrorCode
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<RemittanceBillNotFoundException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<RemittanceBillNotFoundException>(this); }
        }
    }
}
