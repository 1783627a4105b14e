/*
 * Gives one failure both a displayable and an actionable form: the message, error code and help
 * link come from DisplayableExceptionInformationDictionary, while the display name and instruction
 * list come from ActionableExceptionInformationDictionary. Each getter passes this instance to the
 * matching static lookup keyed by this class, so all the text lives in those two dictionaries and
 * the instance holds only what Exception keeps.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class CreateSubaccountFailureDueToAccountantsCopyException : Exception, IDisplayableException, IActionableException
    {
        public CreateSubaccountFailureDueToAccountantsCopyException() { }
        public CreateSubaccountFailureDueToAccountantsCopyException(string message) : base(message) { }
        public CreateSubaccountFailureDueToAccountantsCopyException(string message, Exception innerException) : base(message, innerException) { }
        protected CreateSubaccountFailureDueToAccountantsCopyException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorMessage<CreateSubaccountFailureDueToAccountantsCopyException>(this);
            }
        }

        public string ErrorCode
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorCode<CreateSubaccountFailureDueToAccountantsCopyException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<CreateSubaccountFailureDueToAccountantsCopyException>(this);
            }
        }

        /// <summary>
        /// Unlike the three properties above, this and Instructions read from
        /// ActionableExceptionInformationDictionary rather than
        /// DisplayableExceptionInformationDictionary.
        /// </summary>
        public string ExceptionDisplayName
        {
            get
            {
                return ActionableExceptionInformationDictionary.GetDisplayName<CreateSubaccountFailureDueToAccountantsCopyException>(this);
            }
        }

        /// <summary>
        /// The list reaches the caller exactly as the lookup returns it; this getter neither
        /// filters nor copies it.
        /// </summary>
        public List<string> Instructions
        {
            get
            {
                return ActionableExceptionInformationDictionary.GetInstructions<CreateSubaccountFailureDueToAccountantsCopyException>(this);
            }
        }

    }
}
