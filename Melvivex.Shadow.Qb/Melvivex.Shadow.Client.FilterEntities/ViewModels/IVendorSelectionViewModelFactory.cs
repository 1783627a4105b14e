/*
 * Filter selection view model factory fixed to Vendor, with no added members.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.FilterEntities.ViewModels
{
    public interface IVendorSelectionViewModelFactory : IFilterSelectionViewModelFactory<Vendor>
    {
    }
}
