/*
 * Fetches sales tax items, sales tax groups and sales tax codes from QuickBooks through the
 * session. Each method sends one request, casts the first response item to its expected type, and
 * returns null if the cast fails. Otherwise it pairs a ResponseStatus built from that response
 * with the returned record array. Only Select takes criteria; it fills a filter list and a list of
 * element tags in step, so both arrays line up index by index.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    using System.Collections.Generic;
    using System.Linq;

    using Melvivex.Shadow.DataAccess.Qb.Core;
    using Melvivex.Shadow.Domain.Qb.Repositories;
    using Melvivex.Shadow.Domain.Qb.XmlSchema;
    using RalveVio.Core.CodeContracts;

    public class TaxRepository : ITaxRepository
    {
        private readonly IQbSession _session;

        public TaxRepository(IQbSession session)
        {
            _session = session;
        }

        public QueryResponse<ItemSalesTaxRet> GetSalesTaxItems()
        {
            // No filters are set, so this single request asks for sales tax items without
            // restriction and without an iterator.
            var itemQueryRequest = new ItemSalesTaxQueryRqType
                                       {
                                           RequestId = "0"
                                       };
            var itemQueryResponse =
                _session.ExecuteRequest(itemQueryRequest).Items[0] as ItemSalesTaxQueryRsType;

            if (itemQueryResponse != null)
                return new QueryResponse<ItemSalesTaxRet>(
                    new ResponseStatus(itemQueryResponse), itemQueryResponse.ItemSalesTaxRet);

            return null;
        }

        public QueryResponse<ItemSalesTaxGroupRet> GetSalesTaxGroups()
        {
            // Built the same way as the sales tax item query, with no filters and RequestId "0".
            var itemQueryRequest = new ItemSalesTaxGroupQueryRqType
                                       {
                                           RequestId = "0"
                                       };
            var itemQueryResponse =
                _session.ExecuteRequest(itemQueryRequest).Items[0] as ItemSalesTaxGroupQueryRsType;

            if (itemQueryResponse != null)
                return new QueryResponse<ItemSalesTaxGroupRet>(
                    new ResponseStatus(itemQueryResponse), itemQueryResponse.ItemSalesTaxGroupRet);

            return null;
        }

        public QueryResponse<SalesTaxCodeRet> Select(SalesTaxCodeQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");
            var items = new List<object>();
            var itemsElementNames = new List<ListQueryFilterItemsType>();

            // IDs and full names each add one entry per value with the matching tag. For example,
            // two IDs and one name give three items tagged ListID, ListID, FullName, in that
            // order.
            if (criteria.ListIds != null)
            {
                items.AddRange(criteria.ListIds);
                itemsElementNames.AddRange(Enumerable.Repeat(ListQueryFilterItemsType.ListID, criteria.ListIds.Count()));
            }

            if (criteria.FullNames != null)
            {
                items.AddRange(criteria.FullNames);
                itemsElementNames.AddRange(Enumerable.Repeat(ListQueryFilterItemsType.FullName, criteria.FullNames.Count()));
            }

            if (criteria.IsActive.HasValue)
            {
                // true asks for active codes only and false for inactive only, while null adds no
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

            // Unlike the other two queries in this class, this request sets no RequestId.
            var salesTaxCodeQueryRequest = new SalesTaxCodeQueryRqType
                                               {
                                                   Items = items.ToArray(),
                                                   ItemsElementName = itemsElementNames.ToArray()
                                               };

            var salesTaxCodeQueryResponse =
                _session.ExecuteRequest(salesTaxCodeQueryRequest).Items[0] as SalesTaxCodeQueryRsType;

            // The status is built from this response even when it holds no codes, so callers can
            // tell an empty match apart from a failed cast, which returns null.
            if (salesTaxCodeQueryResponse != null)
            {
                return
                    new QueryResponse<SalesTaxCodeRet>(
                        new ResponseStatus(salesTaxCodeQueryResponse), salesTaxCodeQueryResponse.SalesTaxCodeRet);
            }

            return null;
        }
    }
}
