/*
 * Reports a failure in a form meant for the user, through IDisplayableException. It stores nothing
 * of its own; its message, error code and help link are forwarded on each read to
 * DisplayableExceptionInformationDictionary, with this class as the generic argument and this
 * instance as input.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class VoidingMelvivexInvoicesException : Exception, IDisplayableException
    {
        public VoidingMelvivexInvoicesException()
        {
        }

        public VoidingMelvivexInvoicesException(string message)
            : base(message)
        {
        }

        public VoidingMelvivexInvoicesException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected VoidingMelvivexInvoicesException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            // The type argument names this class, so the lookup answers for this exception and not
            // another one.
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<VoidingMelvivexInvoicesException>(this); }
        }

        public string ErrorCode
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<VoidingMelvivexInvoicesException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<VoidingMelvivexInvoicesException>(this); }
        }
    }
}
