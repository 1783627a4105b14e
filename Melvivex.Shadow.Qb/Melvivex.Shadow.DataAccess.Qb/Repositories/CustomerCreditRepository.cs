/*
 * Queries and creates customer credit memos through a QuickBooks session. Select first rejects
 * criteria that can match nothing. It then builds a credit memo query from paired lists of filter
 * values and tags, with each transaction id and invoice number added directly as its own value. It
 * returns the response status with the memos. Add shortens the memo to the QuickBooks limit before
 * sending and turns an error status into an exception.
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
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
	public class CustomerCreditRepository : ICustomerCreditRepository
	{
		private readonly IQbSession _session;

		public CustomerCreditRepository(IQbSession session)
		{
			_session = session;
		}

		public QueryResponse<CreditMemoRet> Select(CustomerCreditQueryCriteria criteria)
		{
			criteria.RequireNotNull("criteria");

			// Empty but non-null transaction id or invoice number lists cannot match anything, so
			// an empty response is returned without sending a request.
			if (CriteriaFiltersOutAllTransactions(criteria))
			{
				return EmptyQueryResponse<CreditMemoRet>.Instance;
			}

			var qbTypes = new List<object>();
			var qbQueryItems = new List<TxnQueryItemsType>();

			if (criteria.FromModifiedDate.HasValue)
			{
                qbTypes.Add(new ModifiedDateRangeFilter
                            {
                                FromModifiedDate = criteria.FromModifiedDate.Value.ToQuickBooksDateTimeFormat()
                            });
                qbQueryItems.Add(TxnQueryItemsType.ModifiedDateRangeFilter);
			}

            if (criteria.FromCreditDate.HasValue)
            {
				var fromCreditDate = criteria.FromCreditDate.Value;

				// QuickBooks is interpreting the time zone for 
				// this date/time value incorrectly.  As a result, 
				// it returns prior day's bills if this date/time 
				// value falls on a day where daylight savings time 
				// began at 2:00 AM.
				if (fromCreditDate.IsDaylightSavingTime())
				{
					// IsDaylightSavingTime is true for any local time inside the daylight saving
					// period, not only on the switch day, so every such start is moved one hour
					// later, e.g. 00:00 becomes 01:00.
					fromCreditDate = fromCreditDate.AddHours(1);
				}

				qbTypes.Add(new TransactionDateRangeFilter
								{
									Items = new object[] { fromCreditDate.ToQuickBooksDate(), DateTime.Now.ToQuickBooksDate() },
									ItemsElementName =
										new[]
											{ DateRangeFilterItemsType.FromTxnDate, DateRangeFilterItemsType.ToTxnDate }
								});
				qbQueryItems.Add(TxnQueryItemsType.TxnDateRangeFilter);
			}

			if (criteria.CustomerIds != null)
			{
				qbTypes.Add(new EntityFilter
				            	{
				            		Items = criteria.CustomerIds.ToArray(),
				            		ItemsElementName =
				            			Enumerable.Repeat(EntityFilterItemsType.ListID, criteria.CustomerIds.Count()).ToArray()
				            	});
				qbQueryItems.Add(TxnQueryItemsType.EntityFilter);
			}

			if (criteria.TransactionIds != null)
			{
				// Each id is its own item tagged TxnID and each invoice number one tagged
				// RefNumber, e.g. two ids and one number give tags [TxnID, TxnID, RefNumber].
				qbTypes.AddRange(criteria.TransactionIds);
				qbQueryItems.AddRange(Enumerable.Repeat(TxnQueryItemsType.TxnID, criteria.TransactionIds.Count()));
			}

			if (criteria.InvoiceNumbers != null)
			{
				qbTypes.AddRange(criteria.InvoiceNumbers);
				qbQueryItems.AddRange(Enumerable.Repeat(TxnQueryItemsType.RefNumber, criteria.InvoiceNumbers.Count()));
			}

			var queryRqType = new CreditMemoQueryRqType
			                      {
			                          RequestId = "0",
			                          Items = qbTypes.ToArray(),
			                          ItemsElementName = qbQueryItems.ToArray()
			                      };

			// These elements are set only when their flags are true; a null flag counts as false
			// and leaves the element unset.
			if (criteria.IncludeLineItems.GetValueOrDefault())
			{
				queryRqType.IncludeLineItems = "true";
			}

            if (criteria.IncludeTransactions.GetValueOrDefault())
            {
                queryRqType.IncludeLinkedTxns = "true";
            }

			var queryRsType = _session.ExecuteRequest(queryRqType).Items[0] as CreditMemoQueryRsType;

			if (queryRsType == null)
			{
				return null;
			}

			// Unlike the bill payment and class queries, the memo array is passed on as QuickBooks
			// returned it.
			return new QueryResponse<CreditMemoRet>(
				new ResponseStatus(queryRsType),
				queryRsType.CreditMemoRet);
		}

		/// <summary>
		/// Returns true when either list is present but empty; a null list means that filter is
		/// unused and does not count.
		/// </summary>
		private static bool CriteriaFiltersOutAllTransactions(CustomerCreditQueryCriteria criteria)
		{
			bool anyTransactionIds = criteria.TransactionIds != null && !criteria.TransactionIds.Any();
			bool anyInvoiceNumbers = criteria.InvoiceNumbers != null && !criteria.InvoiceNumbers.Any();
			return anyTransactionIds || anyInvoiceNumbers;
		}

	    public CreditMemoRet Add(CreditMemoAdd customerCreditAdd)
	    {
	        customerCreditAdd.RequireNotNull("customerCreditAdd");

	        // The caller's object is changed in place, before the request is built.
	        TruncateFields(customerCreditAdd);

	        var addRqType = new CreditMemoAddRqType
	                            {
	                                RequestId = "0",
	                                CreditMemoAdd = customerCreditAdd
	                            };

	        // Single requires exactly one response item, and an Error severity becomes a
	        // QuickBooksException; otherwise the created memo is returned.
	        var result = _session.ExecuteRequest(addRqType).Items.Single() as CreditMemoAddRsType;
	        result.EnsureNotNull("result");
	        if (result.StatusSeverity == "Error")
	        {
	            throw new QuickBooksException(result.StatusMessage);
	        }
	        return result.CreditMemoRet;
	    }

	    private static void TruncateFields(CreditMemoAdd creditMemoAdd)
	    {
	        creditMemoAdd.Memo = creditMemoAdd.Memo.TruncateWithEllipsis(4095); // max for this field in QB
	    }


	}
}
