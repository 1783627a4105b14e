/*
 * An exception for failed assertions that derives from CodeContractException, so handlers catching
 * that base type also catch it.
 */
using System;
using System.Runtime.Serialization;

namespace RalveVio.Core.CodeContracts {
    [Serializable]
    public class AssertionException : CodeContractException {
        public AssertionException() {
        }


        public AssertionException(string message) : base(message) {
        }


        public AssertionException(string message, Exception inner) : base(message, inner) {
        }


        /// <summary>
        /// Rebuilds the exception from serialized data, as a serializable exception needs.
        /// </summary>
        protected AssertionException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
