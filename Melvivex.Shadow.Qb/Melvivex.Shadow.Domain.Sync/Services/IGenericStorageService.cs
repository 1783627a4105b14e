/*
 * Stores and reads values of any type under string keys.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IGenericStorageService
    {
        T Get<T>(string key);
        void Save<T>(string key, T value);
    }
}
