/*
 * Queries QuickBooks items through the session and exposes them in two forms: as qbXML records
 * grouped by kind, and as mapped package items. Select builds parallel filter and tag lists from
 * the criteria, sends a single request, and splits the mixed response items by their runtime type.
 * GetAllActiveItems calls Select for active items, maps each group with AutoMapper's static
 * Mapper, and merges the results into one array.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    using System.Collections.Generic;
    using System.Linq;

    using AutoMapper;

    using Melvivex.Shadow.DataAccess.Qb.Core;
    using Melvivex.Shadow.Domain.Qb.Repositories;
    using Melvivex.Shadow.Domain.Qb.XmlSchema;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Services;
    using RalveVio.Core.CodeContracts;

    /// <summary>
    /// Serves both as the item repository and as the item service used for package items.
    /// </summary>
    public class ItemsRepository : IItemsRepository, IItemService
    {
        private readonly IQbSession _session;

        public ItemsRepository(IQbSession session)
        {
            _session = session;
        }

        public QbResult<ItemsResult> Select(ItemsQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");
            var items = new List<object>();
            var itemsElementNames = new List<ListQueryFilterItemsType>();

            // One ListID tag per ID keeps the two lists index-aligned; two IDs add two items and
            // two ListID tags.
            if (criteria.ListIds != null)
            {
                items.AddRange(criteria.ListIds);
                itemsElementNames.AddRange(Enumerable.Repeat(ListQueryFilterItemsType.ListID, criteria.ListIds.Count()));
            }

            if (criteria.IsActive.HasValue)
            {
                // true asks for active items only and false for inactive only, while null adds no
                // status filter.
                items.Add(criteria.IsActive.Value ? ActiveStatus.ActiveOnly : ActiveStatus.InactiveOnly);
                itemsElementNames.Add(ListQueryFilterItemsType.ActiveStatus);
            }

            if (criteria.FromModifiedDate.HasValue)
            {
                // The date is sent as a QuickBooks date-time string under a FromModifiedDate tag.
                items.Add(criteria.FromModifiedDate.Value.ToQuickBooksDateTimeFormat());
                itemsElementNames.Add(ListQueryFilterItemsType.FromModifiedDate);
            }

            // No iterator or MaxReturned is set here, so Select makes exactly one request.
            var itemQueryRequest = new ItemQueryRqType
                                       {
                                           Items = items.ToArray(),
                                           ItemsElementName = itemsElementNames.ToArray()
                                       };

            var itemQueryResponse =
                _session.ExecuteRequest(itemQueryRequest).Items[0] as ItemQueryRsType;

            // The response Items array mixes item kinds. OfType sorts them into groups, and a kind
            // with no group here is left out of ItemsResult. Each group is a lazy query over that
            // array.
            if (itemQueryResponse != null && itemQueryResponse.Items != null)
            {
                return new QbResult<ItemsResult>(
                    new ItemsResult
                        {
                            ServiceItems = itemQueryResponse.Items.OfType<ItemServiceRet>(),
                            NonInventoryItems = itemQueryResponse.Items.OfType<ItemNonInventoryRet>(),
                            OtherChargeItems = itemQueryResponse.Items.OfType<ItemOtherChargeRet>(),
                            InventoryItems = itemQueryResponse.Items.OfType<ItemInventoryRet>(),
                            AssemblyInventoryItems = itemQueryResponse.Items.OfType<ItemInventoryAssemblyRet>(),
                            FixedAssetItems = itemQueryResponse.Items.OfType<ItemFixedAssetRet>()
                        },
                    itemQueryResponse);
            }

            // A null Items array yields empty groups, so callers can enumerate every group without
            // null checks.
            if (itemQueryResponse != null && itemQueryResponse.Items == null)
            {
                return new QbResult<ItemsResult>(
                    new ItemsResult
                    {
                        ServiceItems = Enumerable.Empty<ItemServiceRet>(),
                        NonInventoryItems = Enumerable.Empty<ItemNonInventoryRet>(),
                        OtherChargeItems = Enumerable.Empty<ItemOtherChargeRet>(),
                        InventoryItems = Enumerable.Empty<ItemInventoryRet>(),
                        AssemblyInventoryItems = Enumerable.Empty<ItemInventoryAssemblyRet>(),
                        FixedAssetItems = Enumerable.Empty<ItemFixedAssetRet>()
                    },
                    itemQueryResponse);
            }

            // Reached only when the first response item is not an ItemQueryRsType.
            return null;
        }

        public PackageItem[] GetAllActiveItems()
        {
            // Every group below is read from this one result's Item.
            var itemResult = Select(new ItemsQueryCriteria { IsActive = true });
            var inventoryItems = Mapper.Map<PackageItem[]>(itemResult.Item.InventoryItems);
            var nonInventoryItems = Mapper.Map<PackageItem[]>(itemResult.Item.NonInventoryItems);
            var otherItems = Mapper.Map<PackageItem[]>(itemResult.Item.OtherChargeItems);
            var serviceItems = Mapper.Map<PackageItem[]>(itemResult.Item.ServiceItems);
            var inventoryAssemblyItems = Mapper.Map<PackageItem[]>(itemResult.Item.AssemblyInventoryItems);
            // Union drops entries that PackageItem's default equality treats as equal, and keeps
            // the order of first occurrence, starting with inventory items.
            return
                inventoryItems.Union(serviceItems)
                     .Union(nonInventoryItems)
                     .Union(otherItems)
                     .Union(serviceItems)
                     .Union(inventoryAssemblyItems)
                     .ToArray();
        }
    }
}
