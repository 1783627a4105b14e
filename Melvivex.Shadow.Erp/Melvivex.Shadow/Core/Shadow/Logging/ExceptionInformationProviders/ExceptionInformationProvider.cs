using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders
{
    /// <summary>
    /// Holds the error code and message of each known error, keyed by the name the telemetry
    /// publisher is given. Each provider adds its own entries to the store.
    /// </summary>
    public abstract class ExceptionInformationProvider
    {
        private readonly Dictionary<string, IncompleteExceptionInformation> _exceptionInformationStore =
            new Dictionary<string, IncompleteExceptionInformation>();

        /// <summary>
        /// The error code and message of the error named <paramref name="key"/>; an unknown key gets
        /// no code and the exception's own message. Each call returns a new instance, so the caller
        /// may add to its message.
        /// </summary>
        public ExceptionInformation GetExceptionInformation(string key, Exception ex)
        {
            IncompleteExceptionInformation information;
            if (_exceptionInformationStore.TryGetValue(key, out information))
            {
                return new ExceptionInformation(information.ErrorCode, key, information.ErrorMessage);
            }

            return new ExceptionInformation(string.Empty, key, ex?.Message);
        }

        /// <summary>
        /// Adds entries to the store; an entry under a key already there replaces it.
        /// </summary>
        protected void AppendToExceptionInformationStore(IDictionary<string, IncompleteExceptionInformation> exceptionInformation)
        {
            foreach (var entry in exceptionInformation)
            {
                _exceptionInformationStore[entry.Key] = entry.Value;
            }
        }

        /// <summary>
        /// An error's code and message, named later by its key in the store.
        /// </summary>
        public class IncompleteExceptionInformation
        {
            public IncompleteExceptionInformation(string errorCode, string errorMessage)
            {
                ErrorCode = errorCode;
                ErrorMessage = errorMessage;
            }

            public string ErrorCode { get; }

            public string ErrorMessage { get; }
        }
    }
}
