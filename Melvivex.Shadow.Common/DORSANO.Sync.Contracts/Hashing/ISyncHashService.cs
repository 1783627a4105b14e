/*
 * Contract for turning any object graph into a hash string.
 */
namespace DORSANO.Sync.Contracts.Hashing
{
    public interface ISyncHashService
    { 
        string GetHash(object value);
    }
}
