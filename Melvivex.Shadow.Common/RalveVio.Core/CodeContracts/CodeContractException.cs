/*
 * The base exception for contract failures, which EnsureNotNull and EnsureNotNullOrEmpty throw
 * with their message.
 */
using System;
using System.Runtime.Serialization;

namespace RalveVio.Core.CodeContracts {
    [Serializable]
    public class CodeContractException : Exception {
        public CodeContractException() {
        }


        public CodeContractException(string message) : base(message) {
        }


        public CodeContractException(string message, Exception inner) : base(message, inner) {
        }


        /// <summary>
        /// Binary serialization uses this to rebuild the exception from stored data.
        /// </summary>
        protected CodeContractException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
