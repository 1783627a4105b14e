using System;

namespace Melvivex.Shadow.Client.Common.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Runs the action on the item and returns the item, so it can be changed inside a query.
        /// </summary>
        public static T Apply<T>(this T item, Action<T> action)
        {
            action(item);
            return item;
        }
    }
}
