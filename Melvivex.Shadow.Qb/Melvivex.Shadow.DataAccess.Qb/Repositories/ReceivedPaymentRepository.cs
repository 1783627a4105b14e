/*
 * Queries, adds and modifies received payments through an injected session. Select returns the
 * shared empty response when an id list is given but empty. Otherwise it builds two parallel
 * lists, filter objects and their element names, which must keep the same length and order because
 * the request pairs them by position. Add and Modify send one request, require exactly one
 * response item, and raise QuickBooksException when its severity is Error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;


namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    public class ReceivedPaymentRepository : IReceivedPaymentRepository
    {
        private readonly IQbSession _session;

        public ReceivedPaymentRepository(IQbSession session)
        {
            _session = session;
        }

        public QueryResponse<ReceivePaymentRet> Select(ReceivedPaymentQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");

            // A non-null empty id list means no payment can match, so no request is sent. A null
            // list means that filter is absent.
            if (AllReceiptsFilteredOut(criteria))
                return EmptyQueryResponse<ReceivePaymentRet>.Instance;

            // The n-th name tells the request what the n-th item is, so every Add to one list has
            // a matching Add to the other.
            var itemsList = new List<object>();
            var itemsElementNameList = new List<TxnQueryItemsType>();

            if (criteria.FromTransactionDate.HasValue)
            {
                // The range runs from the requested date up to today's date taken from
                // DateTime.Now.
                itemsList.Add(new TransactionDateRangeFilter
                                  {
                                      Items = new object[] { criteria.FromTransactionDate.GetValueOrDefault().ToQuickBooksDate(), DateTime.Now.ToQuickBooksDate() },
                                      ItemsElementName = new[] { DateRangeFilterItemsType.FromTxnDate, DateRangeFilterItemsType.ToTxnDate }
                                  });
                itemsElementNameList.Add(TxnQueryItemsType.TxnDateRangeFilter);
            }

            if (criteria.TransactionIds != null)
            {
                itemsList.AddRange(criteria.TransactionIds);
                // Each transaction id is sent as its own TxnID entry; three ids add three items
                // and three TxnID names.
                itemsElementNameList.AddRange(Enumerable.Repeat(TxnQueryItemsType.TxnID, criteria.TransactionIds.Length));
            }

            if (criteria.CustomerIds != null)
            {
                // All customer ids go into one EntityFilter with one ListID name per id. For
                // example, two ids give two inner items and two ListID names, but add only one
                // entry to each outer list.
                itemsList.Add(new EntityFilter
                                  {
                                      Items = criteria.CustomerIds.ToArray(),
                                      ItemsElementName = Enumerable.Repeat(EntityFilterItemsType.ListID, criteria.CustomerIds.Count()).ToArray()
                                  });
                itemsElementNameList.Add(TxnQueryItemsType.EntityFilter);
            }

            var request = new ReceivePaymentQueryRqType
                              {
                                  RequestId = "0",
                                  Items = itemsList.ToArray(),
                                  ItemsElementName = itemsElementNameList.ToArray(),
                              };

            // A null IncludeLineItems becomes false.
            request.IncludeLineItems = criteria.IncludeLineItems.GetValueOrDefault();
            var result = _session.ExecuteRequest(request).Items[0] as ReceivePaymentQueryRsType;

            // A recognised response with records is wrapped with its status.
            if (result != null && result.ReceivePaymentRet != null)
                return new QueryResponse<ReceivePaymentRet>(new ResponseStatus(result), result.ReceivePaymentRet);

            // A recognised response without records yields an empty sequence. Null is returned
            // only when the first item is not a ReceivePaymentQueryRsType.
            if (result != null && result.ReceivePaymentRet == null)
                return new QueryResponse<ReceivePaymentRet>(new ResponseStatus(result), Enumerable.Empty<ReceivePaymentRet>());

            return null;
        }

        /// <summary>
        /// True when either id list is present but empty. CustomerIds empty with TransactionIds
        /// null gives true; both null gives false.
        /// </summary>
        private static bool AllReceiptsFilteredOut(ReceivedPaymentQueryCriteria criteria)
        {
            var emptyCustomersFilter = criteria.CustomerIds != null && !criteria.CustomerIds.Any();
            var emptyTransactionsFilter = criteria.TransactionIds != null && !criteria.TransactionIds.Any();

            return emptyCustomersFilter || emptyTransactionsFilter;
        }

        public QbResult<ReceivePaymentRet> Add(ReceivePaymentAdd paymentReceiptAdd)
        {
            paymentReceiptAdd.RequireNotNull("paymentReceiptAdd");

            var request = new ReceivePaymentAddRqType {RequestId = "0", ReceivePaymentAdd = paymentReceiptAdd};
            // Single() throws unless exactly one item comes back. EnsureNotNull then rejects an
            // item of another response type.
            var response = _session.ExecuteRequest(request).Items.Single() as ReceivePaymentAddRsType;
            response.EnsureNotNull("result");

            // Only Error severity throws; other severities fall through, and both the record and
            // the raw response are returned.
            if (response.StatusSeverity == "Error")
                throw new QuickBooksException(response.StatusMessage);

            return new QbResult<ReceivePaymentRet>(response.ReceivePaymentRet, response);
        }

        /// <summary>
        /// Same steps as Add, but only the modified record is returned and the response status is
        /// dropped.
        /// </summary>
        public ReceivePaymentRet Modify(ReceivePaymentMod paymentReceiptMod)
        {
            paymentReceiptMod.RequireNotNull("paymentReceiptMod");

            var request = new ReceivePaymentModRqType {RequestId = "0", ReceivePaymentMod = paymentReceiptMod};
            var response = _session.ExecuteRequest(request).Items.Single() as ReceivePaymentModRsType;
            response.EnsureNotNull("result");

            if (response.StatusSeverity == "Error")
                throw new QuickBooksException(response.StatusMessage);

            return response.ReceivePaymentRet;
        }
    }
}
