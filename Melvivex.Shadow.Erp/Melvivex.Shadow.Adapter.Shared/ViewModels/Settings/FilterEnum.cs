/*
 * Choices for showing all items, only selected items or only unselected items.
 */
namespace Melvivex.Shadow.Adapter.Shared.ViewModels.Settings
{
    public enum FilterEnum
    {
        All,
        Selected,
        Unselected
    }
}
