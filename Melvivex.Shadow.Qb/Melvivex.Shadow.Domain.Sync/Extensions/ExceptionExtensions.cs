using System;

namespace Melvivex.Shadow.Domain.Sync.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The first exception of type T in the exception, its inner exceptions and, for an
        /// AggregateException, each of its exceptions; null when there is none.
        /// </summary>
        public static Exception FindInnerException<T>(this Exception exception)
        {
            for (var current = exception; current != null; current = current.InnerException)
            {
                if (current is T)
                {
                    return current;
                }

                var aggregate = current as AggregateException;
                if (aggregate != null)
                {
                    foreach (var inner in aggregate.InnerExceptions)
                    {
                        var found = inner.FindInnerException<T>();
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
            }

            return null;
        }
    }
}
