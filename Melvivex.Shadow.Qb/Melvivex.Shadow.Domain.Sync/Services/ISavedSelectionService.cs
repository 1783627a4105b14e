/*
 * Declares a read and a save of saved distribution arrays.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface ISavedSelectionService
    {
        SavedDistribution[] GetSavedDistributions();
        void SaveSelectedDistributions(SavedDistribution[] distributions);
    }
}
