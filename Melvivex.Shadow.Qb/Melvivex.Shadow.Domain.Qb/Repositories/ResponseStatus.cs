/*
 * Mutable copy of a response's request id, status code, severity and message. The parameterless
 * constructor, used by EmptyQueryResponse, leaves all four at their defaults. The other
 * constructor copies them from an IResponseType.
 */
using System;
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class ResponseStatus
    {
        public ResponseStatus()
        {
        }

        public ResponseStatus(IResponseType responseType)
        {
            // Throws ArgumentNullException for a null response type before any of its fields are
            // read.
            if (responseType == null)
            {
                throw new ArgumentNullException("responseType");
            }

            RequestId = responseType.RequestId;
            Code = responseType.StatusCode;
            Severity = responseType.StatusSeverity;
            Message = responseType.StatusMessage;
        }

        public String RequestId { get; set; }

        public Int32 Code { get; set; }

        public String Severity { get; set; }

        public String Message { get; set; }
    }
}
