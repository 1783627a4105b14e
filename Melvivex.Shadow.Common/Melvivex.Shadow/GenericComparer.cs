namespace Melvivex.Shadow
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Provides a way to implement IEqualityComparer generically.
    /// Example: var resultSet = new HashSet.Add(new List.ToArray(), new GenericComparer(c => c.Id));
    /// </summary>
    /// <typeparam name="T">Any type</typeparam>
    public class GenericComparer<T> : IEqualityComparer<T>
    {
        /// <summary>
        /// Delegate method that takes in a instance type
        /// and returns a unique identifier.
        /// </summary>
        private readonly Func<T, object> _uniqueCheckerMethod;

        /// <summary>
        /// Generic class that implements IEqualityComparer
        /// </summary>
        /// <param name="uniqueCheckerMethod">The method that will check for unique ID.</param>
        public GenericComparer(Func<T, object> uniqueCheckerMethod)
        {
            // The delegate is not checked; a null delegate fails on first comparison.
            _uniqueCheckerMethod = uniqueCheckerMethod;
        }

        /// <summary>
        /// Checks if two objects are equal based on delegate implementation.
        /// </summary>
        /// <param name="x">First object to compare.</param>
        /// <param name="y">Second object to compare.</param>
        /// <returns>Returns true if the two objects are equal</returns>
        bool IEqualityComparer<T>.Equals(T x, T y)
        {
            // A null key from the delegate throws here; two equal keys make the items equal.
            return _uniqueCheckerMethod(x).Equals(_uniqueCheckerMethod(y));
        }

        /// <summary>
        /// Gets the hash code based on the given object.
        /// </summary>
        /// <param name="obj">An object to get a hash code from.</param>
        /// <returns>Returns the hash code of the given object.</returns>
        int IEqualityComparer<T>.GetHashCode(T obj)
        {
            // Must use the same key as Equals so that hashed sets stay consistent.
            return _uniqueCheckerMethod(obj).GetHashCode();
        }
    }
}
