/*
 * A displayable exception that adds no fields to Exception. Its message, error code and help link
 * come from DisplayableExceptionInformationDictionary on every read, with this class supplied as
 * the generic argument and the instance passed along.
 */
using System;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class SendingInvoiceToMelvivexException : Exception, IDisplayableException
    {
        public SendingInvoiceToMelvivexException()
        {
        }

        public SendingInvoiceToMelvivexException(string message)
            : base(message)
        {
        }

        public SendingInvoiceToMelvivexException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SendingInvoiceToMelvivexException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            // This is separate from the Message set by the constructors; the getter returns only
            // what the dictionary lookup gives.
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<SendingInvoiceToMelvivexException>(this); }
        }

        public string ErrorCode
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<SendingInvoiceToMelvivexException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<SendingInvoiceToMelvivexException>(this); }
        }
    }
}
