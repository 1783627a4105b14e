/*
 * Describes an item by name, reference id, tax-inclusion flag and item type.
 */
namespace Melvivex.Shadow.Domain.Sync
{
    public class PackageItem 
    {
        public string Name { get; set; }

        public string ClientReferenceId { get; set; }

        public bool IsTaxIncluded { get; set; }

        public ItemType ItemType { get; set; }
    }
}
