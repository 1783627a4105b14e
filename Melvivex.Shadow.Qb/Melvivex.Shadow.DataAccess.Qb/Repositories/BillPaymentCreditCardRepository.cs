/*
 * Reads and creates credit-card bill payments through a QuickBooks session. Select turns optional
 * criteria into one query, sends it, and replaces null collections in the response with empty
 * arrays. The query holds filter objects and a matching element-name tag for each, kept in two
 * lists that must stay aligned by index. Add wraps a caller-built payment in an add request and
 * turns an error status into an exception. The injected session is the only shared state, and each
 * call sends at most one request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    public class BillPaymentCreditCardRepository : IBillPaymentCreditCardRepository
    {
        private readonly IQbSession _session;

        public BillPaymentCreditCardRepository(IQbSession session)
        {
            _session = session;
        }

        public QueryResponse<BillPaymentCreditCardRet> Select(BillPaymentCreditCardQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");

            // A non-null but empty vendor list can match nothing, so an empty response is returned
            // without contacting QuickBooks; a null list just means no vendor filter.
            if (criteria.VendorIds != null && !criteria.VendorIds.Any())
            {
                return EmptyQueryResponse<BillPaymentCreditCardRet>.Instance;
            }

            // The request pairs these lists by position, so every Add to one needs a matching Add
            // to the other.
            var qbTypes = new List<object>();
            var qbQueryItems = new List<TxnQueryItemsType>();

            if (criteria.TransactionDate.HasValue)
            {
                // The range runs from the criteria date up to the current local date, e.g. a date
                // three days ago gives From = that day and To = today.
                qbTypes.Add(new TransactionDateRangeFilter
                                {
                                    Items = new object[] { criteria.TransactionDate.Value.ToQuickBooksDate(), DateTime.Now.ToQuickBooksDate() },
                                    ItemsElementName =
                                        new[]
									    	{DateRangeFilterItemsType.FromTxnDate, DateRangeFilterItemsType.ToTxnDate}
                                });
                qbQueryItems.Add(TxnQueryItemsType.TxnDateRangeFilter);
            }

            if (criteria.VendorIds != null)
            {
                // One ListID tag is generated per vendor id so both entity filter arrays have
                // equal length, e.g. three ids give three ListID tags.
                qbTypes.Add(new EntityFilter
                            	{
                            		Items = criteria.VendorIds.ToArray(),
                            		ItemsElementName =
                            			Enumerable.Repeat(EntityFilterItemsType.ListID, criteria.VendorIds.Count()).ToArray()
                            	});
                qbQueryItems.Add(TxnQueryItemsType.EntityFilter);
            }

            var queryRqType = new BillPaymentCreditCardQueryRqType
                                  {
                                      RequestId = "0",
                                      Items = qbTypes.ToArray(),
                                      ItemsElementName = qbQueryItems.ToArray(),
                                      IncludeRetElement = new[]
                                      	{
											"TxnID", "PayeeEntityRef", "TxnDate", "CreditCardAccountRef", "Amount", "RefNumber", "Memo", "AppliedToTxnRet"
                                      	}
                                  };

            if (criteria.OwnerIds != null)
            {
                queryRqType.OwnerID = criteria.OwnerIds.ToArray();
            }

            // A null flag counts as false, and bool.ToString yields "True" or "False", so this
            // element is always set.
            queryRqType.IncludeLineItems = criteria.IncludeLineItems.GetValueOrDefault().ToString();

            // Only the first response item is read; if it is another type the cast gives null and
            // Select returns null rather than an empty response.
            var queryRsType = _session.ExecuteRequest(queryRqType).Items[0] as BillPaymentCreditCardQueryRsType;

            if(queryRsType != null)
            {
				var bills = queryRsType.BillPaymentCreditCardRet ?? new BillPaymentCreditCardRet[0];
                foreach (var bill in bills)
                {
                    // Null applied-transaction lists become empty arrays so callers can enumerate
                    // them without null checks.
                    bill.AppliedToTxnRet = bill.AppliedToTxnRet ?? new AppliedToTxnRet[0];
                }
                return new QueryResponse<BillPaymentCreditCardRet>(new ResponseStatus(queryRsType), bills);
            }

            return null;
        }

        public QbResult<BillPaymentCreditCardRet> Add(BillPaymentCreditCardAdd paymentCreditCardAdd)
        {
            paymentCreditCardAdd.RequireNotNull("paymentCreditCardAdd");

            var addRqType = new BillPaymentCreditCardAddRqType
                                {
                                    RequestId = "0",
                                    BillPaymentCreditCardAdd = paymentCreditCardAdd
                                };

            var result = _session.ExecuteRequest(addRqType).Items.Single() as BillPaymentCreditCardAddRsType;
            result.EnsureNotNull("result");
            // Single throws unless exactly one item comes back; an Error severity raises the
            // QuickBooks status message, and any other severity returns the payment with the full
            // response.
            if (result.StatusSeverity == "Error")
            {
                throw new QuickBooksException(result.StatusMessage);
            }
			return new QbResult<BillPaymentCreditCardRet>(result.BillPaymentCreditCardRet, result);
        }
    }
}
