/*
 * Contract for saving and reading typed values under string keys.
 */
namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public interface IGenericStorageService
    {
        T Get<T>(string key);

        void Save<T>(string key, T value);
    }
}
