/*
 * Declares a public factory class that has no members.
 */
using Melvivex.Shadow.Domain.Sync.Services;

namespace Melvivex.Shadow.Client.FilterEntities.ViewModels
{
    public class FilterSelectionViewModelFactory
    {
    }
}
