/*
 * Returns a newline followed by the inner exception's message, else the exception's own message,
 * else a resource text when both are null.
 */
using System;
using Melvivex.Shadow.Edge.Properties;

namespace Melvivex.Shadow.Edge.Extensions
{
    public static class ExceptionExtensions
    {
        public static string FormatException(this Exception ex)
        {
            return $"{Environment.NewLine}{ex?.InnerException?.Message ?? ex?.Message ?? Resources.NullExceptionMessage}";
        }
    }
}
