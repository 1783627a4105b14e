/*
 * Queries and adds vendor credits through an injected session. Select turns the criteria into
 * parallel lists of filter items and element names, paired by position, adding each filter only
 * when its criterion is set. It then wraps the first response item. Add shortens the memo in place
 * before sending, requires exactly one response item, and raises QuickBooksException on Error
 * severity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Core.Extensions;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;


namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    public class VendorCreditRepository : IVendorCreditRepository
    {
        private readonly IQbSession _session;

        public VendorCreditRepository(IQbSession session)
        {
            _session = session;
        }

        public QueryResponse<VendorCreditRet> Select(VendorCreditQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");

            // A non-null empty TransactionIds cannot match, so the empty response is returned
            // without a request. An empty VendorIds is not checked here and goes out as an
            // EntityFilter with no ids.
            if (criteria.TransactionIds != null && !criteria.TransactionIds.Any())
                return EmptyQueryResponse<VendorCreditRet>.Instance;

            var itemsList = new List<object>();
            var itemsElementNameList = new List<TxnQueryItemsType>();

            if (criteria.FromModifiedDate.HasValue)
            {
                // The modified-date filter uses the date-time format, while the credit-date filter
                // below uses the date-only format.
                itemsList.Add(new ModifiedDateRangeFilter { FromModifiedDate = criteria.FromModifiedDate.Value.ToQuickBooksDateTimeFormat() });
                itemsElementNameList.Add(TxnQueryItemsType.ModifiedDateRangeFilter);
            }

            if (criteria.FromCreditDate.HasValue)
            {
                // DateTime is a value type, so the hour shift below changes only this local copy,
                // not the criteria.
                var fromCreditDate = criteria.FromCreditDate.Value;

                if (fromCreditDate.IsDaylightSavingTime())
                    // Adding an hour for locales that have daylight savings.
                    fromCreditDate = fromCreditDate.AddHours(1);

                // The range ends at today's date taken from DateTime.Now.
                itemsList.Add(new TransactionDateRangeFilter
                {
                    Items = new object[] { fromCreditDate.ToQuickBooksDate(), DateTime.Now.ToQuickBooksDate() },
                    ItemsElementName = new[] { DateRangeFilterItemsType.FromTxnDate, DateRangeFilterItemsType.ToTxnDate }
                });
                itemsElementNameList.Add(TxnQueryItemsType.TxnDateRangeFilter);
            }

            if (criteria.VendorIds != null)
            {
                itemsList.Add(new EntityFilter
                                  {
                                      Items = criteria.VendorIds.ToArray(),
                                      ItemsElementName = Enumerable.Repeat(EntityFilterItemsType.ListID, criteria.VendorIds.Count()).ToArray()
                                  });

                itemsElementNameList.Add(TxnQueryItemsType.EntityFilter);
            }

            if (criteria.TransactionIds != null)
            {
                // Transaction ids and invoice numbers both become RefNumber entries under the same
                // name. For example, two ids and one invoice number add three RefNumber items and
                // three names.
                itemsList.AddRange(criteria.TransactionIds);
                itemsElementNameList.AddRange(Enumerable.Repeat(TxnQueryItemsType.RefNumber, criteria.TransactionIds.Count()));
            }

            if (criteria.InvoiceNumbers != null)
            {
                // Each invoice number is its own RefNumber entry, matched exactly.
                itemsList.AddRange(criteria.InvoiceNumbers);
                itemsElementNameList.AddRange(Enumerable.Repeat(TxnQueryItemsType.RefNumber, criteria.InvoiceNumbers.Count()));
            }

            var request = new VendorCreditQueryRqType
                              {
                                  RequestId = "0",
                                  Items = itemsList.ToArray(),
                                  ItemsElementName = itemsElementNameList.ToArray()
                              };

            // These flags are set only when true, so a null or false criterion leaves the request
            // property at its default.
            if (criteria.IncludeLineItems.GetValueOrDefault())
                request.IncludeLineItems = true;

            if (criteria.IncludeTransactions.GetValueOrDefault())
                request.IncludeLinkedTxns = true;

            var result = _session.ExecuteRequest(request).Items[0] as VendorCreditQueryRsType;

            // A recognised response is wrapped even when VendorCreditRet is null. Null is returned
            // only when the first item is not a VendorCreditQueryRsType.
            return result != null ? new QueryResponse<VendorCreditRet>(new ResponseStatus(result), result.VendorCreditRet) : null;
        }

        public VendorCreditRet Add(VendorCreditAdd vendorCreditAdd)
        {
            vendorCreditAdd.RequireNotNull("vendorCreditAdd");

            TruncateFields(vendorCreditAdd);

            var request = new VendorCreditAddRqType { RequestId = "0", VendorCreditAdd = vendorCreditAdd };
            // Single() throws unless exactly one item returns, and EnsureNotNull rejects an item
            // of another response type.
            var response = _session.ExecuteRequest(request).Items.Single() as VendorCreditAddRsType;
            response.EnsureNotNull("result");

            if (response.StatusSeverity == "Error")
                throw new QuickBooksException(response.StatusMessage);

            return response.VendorCreditRet;
        }

        /// <summary>
        /// Changes the caller's VendorCreditAdd in place, so after Add the caller holds the
        /// shortened memo.
        /// </summary>
        private void TruncateFields(VendorCreditAdd vendorCreditAdd)
        {
            // The QuickBooks field limit is 4095 for the vendor credit memo
            vendorCreditAdd.Memo = vendorCreditAdd.Memo.TruncateWithEllipsis(4095);
        }
    }
}
