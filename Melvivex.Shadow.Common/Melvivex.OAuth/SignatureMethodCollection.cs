namespace Melvivex.OAuth
{
	using System;
	using System.Collections.Generic;
	using System.Collections;

	/// <summary>
	/// Represents a collection of signature methods.
	/// </summary>
	public sealed class SignatureMethodCollection : ICollection<IOAuthSignatureMethod>
	{
		/// <summary>
		/// Keys are method names compared without regard to case, so "PLAINTEXT" and "plaintext"
		/// are the same entry.
		/// </summary>
		private readonly Dictionary<string, IOAuthSignatureMethod> _signatureMethods =
			new Dictionary<string, IOAuthSignatureMethod>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Adds a signature method to the collection.
		/// </summary>
		/// <param name="item">The item to add to the collection.</param>
		public void Add(IOAuthSignatureMethod item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			// A second method with the same name, in any case, throws ArgumentException from the
			// dictionary.
			_signatureMethods.Add(item.Name, item);
		}

		/// <summary>
		/// Clears all the signature methods from the collection.
		/// </summary>
		public void Clear()
		{
			_signatureMethods.Clear();
		}

		/// <summary>
		/// Copies the collection to an array starting at the specified index.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <param name="arrayIndex">Index of the array.</param>
		public void CopyTo(IOAuthSignatureMethod[] array, int arrayIndex)
		{
			// Items are copied in the dictionary's value order, and the array must have room from
			// arrayIndex onward.
			_signatureMethods.Values.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Gets the number of elements actually contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
		/// </summary>
		/// <returns>
		/// The number of elements actually contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
		/// </returns>
		public int Count
		{
			get
			{
				return _signatureMethods.Count;
			}
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
		/// </returns>
		public IEnumerator<IOAuthSignatureMethod> GetEnumerator()
		{
			return _signatureMethods.Values.GetEnumerator();
		}

		/// <summary>
		/// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1"/> contains a specific value.
		/// </summary>
		/// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
		///
		/// <returns>
		/// true if <paramref name="item"/> is found in the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false.
		/// </returns>
		bool ICollection<IOAuthSignatureMethod>.Contains(IOAuthSignatureMethod item)
		{
			// This matches by value, using the method's Equals, not by name.
			return _signatureMethods.ContainsValue(item);
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
		/// </returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
		/// </summary>
		/// <returns>
		/// true if the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only; otherwise, false.
		/// </returns>
		bool ICollection<IOAuthSignatureMethod>.IsReadOnly
		{
			get
			{
				// The collection is always writable through the interface.
				return false;
			}
		}

		/// <summary>
		/// Removes the first occurrence of a specific item from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
		/// </summary>
		/// <param name="item">The item to remove from the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
		///
		/// <returns>
		/// true if <paramref name="item"/> was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false. This method also returns false if <paramref name="item"/> is not found in the original <see cref="T:System.Collections.Generic.ICollection`1"/>.
		/// </returns>
		bool ICollection<IOAuthSignatureMethod>.Remove(IOAuthSignatureMethod item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			// The item must itself be present. Another instance that shares a name does not remove
			// the registered method.
			return _signatureMethods.ContainsValue(item) && _signatureMethods.Remove(item.Name);
		}

		/// <summary>
		/// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1"/> contains a specific signature method by name.
		/// </summary>
		/// <param name="name">The name to locate in the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
		///
		/// <returns>
		/// true if a signature method is registered with <paramref name="name"/> is found in the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false.
		/// </returns>
		public bool Contains(string name)
		{
			// A null name throws ArgumentNullException from the dictionary.
			return _signatureMethods.ContainsKey(name);
		}

		/// <summary>
		/// Gets the <see cref="IOAuthSignatureMethod"/> with a specific name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>The signature method, or null if none is registered with the name.</returns>
		public IOAuthSignatureMethod Get(string name)
		{
			IOAuthSignatureMethod signatureMethod;
			// An unknown name leaves signatureMethod null, and that null is returned.
			_signatureMethods.TryGetValue(name, out signatureMethod);

			return signatureMethod;
		}

		/// <summary>
		/// Removes the first occurrence of a specific item with the specified name from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
		/// </summary>
		/// <param name="name">The name to remove from the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
		///
		/// <returns>
		/// true if the item with <paramref name="name"/> was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false. This method also returns false if <paramref name="name"/> is not found in the original <see cref="T:System.Collections.Generic.ICollection`1"/>.
		/// </returns>
		public bool Remove(string name)
		{
			return _signatureMethods.Remove(name);
		}
	}
}
