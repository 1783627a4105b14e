using System;

namespace Melvivex.Shadow.Domain.Qb
{
    /// <summary>
    /// A request QuickBooks answered with an error status; StatusCode is QuickBooks' code.
    /// </summary>
    [Serializable]
    public class QuickBooksException : Exception
    {
        public QuickBooksException(string message) : base(message)
        {
        }

        public QuickBooksException(string message, int statusCode) : base(message)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}
