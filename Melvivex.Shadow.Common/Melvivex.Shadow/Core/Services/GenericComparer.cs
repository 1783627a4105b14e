using System;
using System.Collections.Generic;

// ReSharper disable CheckNamespace
namespace Melvivex.Shadow.Core.Services
    // ReSharper restore CheckNamespace
{
	/// <summary>
	/// Provides a generic delegation service for comparers.
	/// </summary>
	/// <typeparam name="T">The type to compare.</typeparam>
	public class GenericComparer<T> : IEqualityComparer<T>
	{
		private readonly Func<T, object> _uniqueCheckerMethod;

		#region Constructors
		/// <summary>
		/// Constructs an instance of the <see cref="GenericComparer{T}"/> class.
		/// </summary>
		/// <param name="uniqueCheckerMethod">The unique checker method.</param>
		public GenericComparer(Func<T, object> uniqueCheckerMethod)
		{
			_uniqueCheckerMethod = uniqueCheckerMethod;
		}
		#endregion

		#region IEqualityComparer<T> implementation
		bool IEqualityComparer<T>.Equals(T x, T y)
		{
			// A null key from the delegate throws here, because Equals is called on the first key.
			return _uniqueCheckerMethod(x).Equals(_uniqueCheckerMethod(y));
		}

		int IEqualityComparer<T>.GetHashCode(T obj)
		{
			// Must use the same key as Equals so equal items hash alike.
			return _uniqueCheckerMethod(obj).GetHashCode();
		}
		#endregion
	}
}
