/*
 * Filter selection view model factory fixed to Customer, with no added members.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.FilterEntities.ViewModels
{
    public interface ICustomerSelectionViewModelFactory : IFilterSelectionViewModelFactory<Customer>
    {
    }
}
