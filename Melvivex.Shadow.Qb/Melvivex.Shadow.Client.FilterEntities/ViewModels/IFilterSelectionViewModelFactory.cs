/*
 * Declares a factory that builds a filter selection view model from an array of trading partner
 * entities.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.FilterEntities.ViewModels
{
    public interface IFilterSelectionViewModelFactory<T>
        where T : TradingPartner
    {
        FilterSelectionViewModel<T> MakeFilterSelectionViewModel(T[] entities);
    }
}
