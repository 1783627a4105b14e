using Microsoft.Win32;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    /// <summary>
    /// Wraps a RegistryKey that may be null. Every member returns an empty result
    /// (null, 0, an empty array or an empty wrapper) instead of throwing.
    /// </summary>
    public class RegistryKeyWrapper : IRegistryKey
    {
        readonly RegistryKey _key;

        public RegistryKeyWrapper(RegistryKey name)
        {
            _key = name;
        }

        public string Name { get { return _key?.Name; } }
        public int SubKeyCount { get { return _key?.SubKeyCount ?? 0; } }
        public int ValueCount { get { return _key?.ValueCount ?? 0; } }

        public void Close()
        {
            _key?.Close();
        }

        public IRegistryKey OpenSubKey(string name)
        {
            // Like the other members, this one yields an empty wrapper when _key is null.
            return new RegistryKeyWrapper(_key?.OpenSubKey(name));
        }

        public string[] GetValueNames()
        {
            return _key?.GetValueNames() ?? new string[0];
        }

        public object GetValue(string name)
        {
            return _key?.GetValue(name);
        }
    }

    public class RegistryWrapper : IRegistry
    {
        public IRegistryKey CurrentUser
        {
            get { return new RegistryKeyWrapper(Registry.CurrentUser); }
        }
    }
}
