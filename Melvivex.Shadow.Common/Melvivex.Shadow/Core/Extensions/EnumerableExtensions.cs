using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Core.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Core.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="IEnumerable{T}"/> references.
    /// </summary>
	public static class EnumerableExtensions
	{
        /// <summary>
        /// Performs a distinct based on a comparer delegate.
        /// </summary>
        /// <param name="source">The source list.</param>
        /// <param name="comparer">The comparer.</param>
        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> source, Func<T, object> comparer)
        {
            // Two items are duplicates when the delegate returns equal keys; the first occurrence
            // is kept.
            return source.Distinct(new GenericComparer<T>(comparer));
        }

        /// <summary>
        /// Executes the action delegate for each item in the enumerable list..
        /// </summary>
        /// <typeparam name="T">The type of the enumerable list.</typeparam>
        /// <param name="enumerable">The enumerable list.</param>
        /// <param name="action">The action.</param>
        /// <exception cref="System.ArgumentNullException"><c>enumerable</c> and/or <c>action</c> is <c>null</c>.</exception>
        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            enumerable.RequireNotNull("enumerable");
            action.RequireNotNull("action");

            // Runs eagerly and in enumeration order; an exception from the action stops the
            // remaining items.
            foreach (var item in enumerable)
            {
                action(item);
            }
        }
	}
}
