/*
 * Turns a failure into something displayable by routing its message, error code and help link
 * through static lookups in DisplayableExceptionInformationDictionary, keyed by
 * MatchExpenseLineToPackageException; the instance stores none of these values itself.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class MatchExpenseLineToPackageException : Exception, IDisplayableException
    {
        /// <summary>
        /// With no arguments, Exception.Message falls back to the framework's default text, but the
        /// three display properties still resolve through the lookup.
        /// </summary>
        public MatchExpenseLineToPackageException() { }
        public MatchExpenseLineToPackageException(string message) : base(message) { }
        public MatchExpenseLineToPackageException(string message, Exception innerException) : base(message, innerException) { }
        protected MatchExpenseLineToPackageException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorMessage<MatchExpenseLineToPackageException>(this);
            }
        }

        /// <summary>
        /// Has no setter or backing field; any value comes from the lookup.
        /// </summary>
        public string ErrorCode
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorCode<MatchExpenseLineToPackageException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<MatchExpenseLineToPackageException>(this);
            }
        }
    }
}
