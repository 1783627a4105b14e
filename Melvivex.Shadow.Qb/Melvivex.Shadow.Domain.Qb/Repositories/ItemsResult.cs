/*
 * Groups item lists by kind, with one enumerable per item return type. A single result can
 * therefore carry service, non-inventory, other charge, inventory, assembly and fixed asset items.
 * Each property is null until set.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class ItemsResult
    {
        public IEnumerable<ItemServiceRet> ServiceItems { get; set; }
        public IEnumerable<ItemNonInventoryRet> NonInventoryItems { get; set; }
        public IEnumerable<ItemOtherChargeRet> OtherChargeItems { get; set; }
        public IEnumerable<ItemInventoryRet> InventoryItems { get; set; }
        public IEnumerable<ItemInventoryAssemblyRet> AssemblyInventoryItems { get; set; }
        public IEnumerable<ItemFixedAssetRet> FixedAssetItems { get; set; }
    }
}
