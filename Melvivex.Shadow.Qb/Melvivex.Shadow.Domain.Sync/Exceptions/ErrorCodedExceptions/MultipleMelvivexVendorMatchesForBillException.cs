/*
 * Implements IDisplayableException and obtains its message, error code and help link on every read
 * from DisplayableExceptionInformationDictionary, using
 * MultipleMelvivexVendorMatchesForBillException as the key type and this instance as input.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions
{
    [Serializable]
    public class MultipleMelvivexVendorMatchesForBillException : Exception, IDisplayableException
    {
        public MultipleMelvivexVendorMatchesForBillException() { }
        public MultipleMelvivexVendorMatchesForBillException(string message) : base(message) { }
        public MultipleMelvivexVendorMatchesForBillException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Needed by runtime serialization to restore a serialized instance, so that the
        /// Serializable attribute on the class allows a full round trip.
        /// </summary>
        protected MultipleMelvivexVendorMatchesForBillException(
          System.Runtime.Serialization.SerializationInfo serializationInfo,
          System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        public string UserFriendlyErrorMessage
        {
            get
            {
                // The lookup receives this instance, so it has the Message and InnerException to
                // work with.
                return DisplayableExceptionInformationDictionary.GetErrorMessage<MultipleMelvivexVendorMatchesForBillException>(this);
            }
        }
       
        public string ErrorCode
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetErrorCode<MultipleMelvivexVendorMatchesForBillException>(this);
            }
        }

        public string MelvivexHelpLink
        {
            get
            {
                return DisplayableExceptionInformationDictionary.GetHelpLink<MultipleMelvivexVendorMatchesForBillException>(this);
            }
        }
    }
}
