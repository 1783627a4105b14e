/*
 * Keeps signature methods in a dictionary keyed by each method's Name, ignoring letter case. A
 * method can be looked up or removed by name, while the collection still enumerates and copies the
 * methods themselves. The typed ICollection members work on the dictionary's values, and the
 * string overloads work on its keys.
 */
namespace Melvivex.OAuth
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  /// <summary>
  /// This is a hybrid class which maintains the list of all supported signature methods
  /// It both implements IEnumerable(IOAuthSignatureMethod) and also provides a case-insensitive dictionary functionality 
  /// i.e. you can get a signature method by name
  /// </summary>
  public sealed class SignatureMethodCollection : ICollection<IOAuthSignatureMethod>
  {
    public void Add(IOAuthSignatureMethod item)
    {
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }
      // Dictionary.Add throws ArgumentException when a method with the same name, in any letter
      // case, is already present, so each name can be registered only once.
      _signatureMethods.Add(item.Name, item);
    }

    public void Clear()
    {
      _signatureMethods.Clear();
    }

    public void CopyTo(IOAuthSignatureMethod[] array, int arrayIndex)
    {
      _signatureMethods.Values.CopyTo(array, arrayIndex);
    }

    public int Count
    {
      get
      {
        return _signatureMethods.Count;
      }
    }

    public IEnumerator<IOAuthSignatureMethod> GetEnumerator()
    {
      return _signatureMethods.Values.GetEnumerator();
    }

    bool ICollection<IOAuthSignatureMethod>.Contains(IOAuthSignatureMethod item)
    {
      return _signatureMethods.ContainsValue(item);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    bool ICollection<IOAuthSignatureMethod>.IsReadOnly
    {
      get
      {
        return false;
      }
    }

    bool ICollection<IOAuthSignatureMethod>.Remove(IOAuthSignatureMethod item)
    {
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }
      // An item that is not stored returns false before its name is used, so a different method
      // registered under the same name is left in place.
      return _signatureMethods.ContainsValue(item) && _signatureMethods.Remove(item.Name);
    }

    public bool Contains(string name)
    {
      return _signatureMethods.ContainsKey(name);
    }

    public IOAuthSignatureMethod Get(string name)
    {
      IOAuthSignatureMethod sig;
      // An unknown name leaves sig at its default, so Get returns null instead of throwing.
      _signatureMethods.TryGetValue(name, out sig);
      return sig;
    }

    public bool Remove(string name)
    {
      return _signatureMethods.Remove(name);
    }

    /// <summary>
    /// OrdinalIgnoreCase makes "HMAC-SHA1" and "hmac-sha1" the same key.
    /// </summary>
    private readonly Dictionary<string, IOAuthSignatureMethod> _signatureMethods = new Dictionary<string, IOAuthSignatureMethod>(StringComparer.OrdinalIgnoreCase);
  }
}
