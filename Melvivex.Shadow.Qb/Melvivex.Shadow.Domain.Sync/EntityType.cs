/*
 * Tells whether a trading party is a customer or a vendor.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public enum EntityType
	{
		Customer,
		Vendor
	}
}
