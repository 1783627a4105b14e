/*
 * Item kinds, numbered 0 to 4 in the order they are declared.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public enum ItemType
	{
		InventoryItem,
		Service,
		NonInventoryItem,
		OtherChargeItem,
		AssemblyInventoryItem
    }
}
