/*
 * Signals a failure that is shown to the user and paired with steps for handling it, through
 * IDisplayableException and IActionableException. The message, code and help link come from
 * DisplayableExceptionInformationDictionary, and the display name and instruction list come from
 * ActionableExceptionInformationDictionary. Every getter passes this class as the type argument
 * and the instance itself, on each read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class QuickBooksClosedConnectionMarkPaymentSentException : Exception, IDisplayableException,
                                                                      IActionableException
    {
        public QuickBooksClosedConnectionMarkPaymentSentException()
        {
        }

        public QuickBooksClosedConnectionMarkPaymentSentException(string message)
            : base(message)
        {
        }

        public QuickBooksClosedConnectionMarkPaymentSentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Required so the runtime serializer can recreate this Serializable exception; it declares
        /// no fields, so the base restores everything.
        /// </summary>
        protected QuickBooksClosedConnectionMarkPaymentSentException(
            SerializationInfo serializationInfo,
            StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public string UserFriendlyErrorMessage
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorMessage<QuickBooksClosedConnectionMarkPaymentSentException>(this); }
        }

        public string ErrorCode
        {
            get { return DisplayableExceptionInformationDictionary.GetErrorCode<QuickBooksClosedConnectionMarkPaymentSentException>(this); }
        }

        public string MelvivexHelpLink
        {
            get { return DisplayableExceptionInformationDictionary.GetHelpLink<QuickBooksClosedConnectionMarkPaymentSentException>(this); }
        }

        public string ExceptionDisplayName
        {
            get { return ActionableExceptionInformationDictionary.GetDisplayName<QuickBooksClosedConnectionMarkPaymentSentException>(this); }
        }

        /// <summary>
        /// Returns the list from the lookup as it is, and calls the lookup again on every read
        /// instead of keeping a copy here.
        /// </summary>
        public List<string> Instructions
        {
            get { return ActionableExceptionInformationDictionary.GetInstructions<QuickBooksClosedConnectionMarkPaymentSentException>(this); }
        }
    }
}
