/*
 * Exception carrying the HTTP status and parsed error body of a failed web service call.
 */
using System;
using System.Linq;
using System.Net;
using Melvivex.Api;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// Thrown when the web service answers a request with a failure.
    /// </summary>
    [Serializable]
    public class VpApiErrorException : Exception
    {
        public VpApiErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The message joins the status number, the reason and each error's Key, or its Message
        /// when the Key is null. For example, 401, "Unauthorized" and keys a and b give "401
        /// (Unauthorized) a; b". The string-only constructor leaves StatusCode at 0 and
        /// ErrorResponse null.
        /// </summary>
        public VpApiErrorException(HttpStatusCode statusCode, string reasonPhrase, ErrorResponse errorResponse)
            : base(string.Format("{0} ({1}) {2}", (int)statusCode, reasonPhrase,
                errorResponse == null || errorResponse.Messages == null ? string.Empty : string.Join("; ", errorResponse.Messages.Select(m => m.Key ?? m.Message))))
        {
            StatusCode = statusCode;
            ErrorResponse = errorResponse;
        }

        public HttpStatusCode StatusCode { get; private set; }

        public ErrorResponse ErrorResponse { get; private set; }
    }
}
