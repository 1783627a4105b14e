/*
 * Declares a read-only registry key: its name and counts, opening subkeys, reading value names and
 * values, and closing.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public interface IRegistryKey
    {
        string Name { get; }
        int SubKeyCount { get; }
        int ValueCount { get; }
        void Close();
        IRegistryKey OpenSubKey(string name);
        string[] GetValueNames();
        object GetValue(string name);
    }
}
