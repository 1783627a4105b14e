/*
 * Sends QuickBooks check requests over a shared session: querying checks by date range, vendors
 * and owner ids, clearing the to-be-printed flag on an existing check, and adding a new check.
 * Each method builds one request object, passes it to the session's ExecuteRequest and reads the
 * first or single response item. MarkAsSent and Add turn an "Error" severity into
 * QuickBooksException, while Select returns the status inside the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class CheckRepository : ICheckRepository, IMarkAsSentRepository
    {
        private readonly IQbSession _session;

        public CheckRepository(IQbSession session)
        {
            _session = session;
        }

        public QueryResponse<CheckRet> Select(CheckPaymentCheckQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");

            // A non-null but empty vendor list can match nothing, so an empty response is returned
            // without calling the session; a null list means no vendor filter.
            if (criteria.VendorIds != null && !criteria.VendorIds.Any())
            {
                return EmptyQueryResponse<CheckRet>.Instance;
            }

            var itemsList = new List<object>();
            // Items and ItemsElementName are parallel lists, so each filter added to one must add
            // its tag to the other at the same position.
            var itemsElementName = new List<TxnQueryItemsType>();

            CheckQueryRqType query;

            if (criteria.TransactionDate.HasValue)
            {
                // The range runs from the criteria date up to the current local date, so a date
                // three days back covers those three days through today.
                itemsList.Add(new TransactionDateRangeFilter
                {
                    Items = new object[] { criteria.TransactionDate.Value.ToQuickBooksDate(), DateTime.Now.ToQuickBooksDate() },
                    ItemsElementName = new[] { DateRangeFilterItemsType.FromTxnDate, DateRangeFilterItemsType.ToTxnDate }
                });
                itemsElementName.Add(TxnQueryItemsType.TxnDateRangeFilter);
            }

            if (criteria.VendorIds != null)
            {
                // One EntityFilter holds all vendor ids, each with its own ListID tag.
                itemsList.Add(new EntityFilter
                {
                    Items = criteria.VendorIds.ToArray(),
                    ItemsElementName = Enumerable.Repeat(EntityFilterItemsType.ListID, criteria.VendorIds.Count()).ToArray()
                });
                itemsElementName.Add(TxnQueryItemsType.EntityFilter);
            }

            query = new CheckQueryRqType()
            {
                RequestId = "0",
                Items = itemsList.ToArray(),
                ItemsElementName = itemsElementName.ToArray()
            };

            if (criteria.OwnerIds != null)
            {
                query.OwnerID = criteria.OwnerIds.ToArray();
            }

            // A missing IncludeLineItems value becomes false.
            query.IncludeLineItems = criteria.IncludeLineItems.GetValueOrDefault();

            // When the first response item is not a CheckQueryRsType, the method returns null.
            CheckQueryRsType result = _session.ExecuteRequest(query).Items[0] as CheckQueryRsType;

            if (result != null)
            {
                // A response with no checks yields an empty array rather than null.
                return new QueryResponse<CheckRet>(new ResponseStatus(result), result.CheckRet ?? new CheckRet[] { });
            }

            return null;
        }

        public void MarkAsSent(string transactionId, string editSequence, string referenceNumber)
        {
            var query = new CheckModRqType
            {
                CheckMod = new CheckMod
                {
                    IsToBePrinted = false.ToString().ToLower(),
                    RefNumber = referenceNumber,
                    EditSequence = editSequence,
                    TxnID = transactionId
                }
            };

            // Only the first item is cast, and it throws if that item is not a CheckModRsType.
            var status = (_session.ExecuteRequest(query).Items).Select(i => (CheckModRsType)i).First();

            if (status.StatusSeverity == "Error")
            {
                throw new QuickBooksException(status.StatusMessage);
            }
        }

        public QbResult<CheckRet> Add(CheckAdd checkAdd)
        {
            checkAdd.RequireNotNull("checkAdd");

            var query = new CheckAddRqType
            {
                RequestId = "0",
                CheckAdd = checkAdd
            };

            // Single throws unless there is exactly one item; an item of another type becomes null
            // and fails EnsureNotNull.
            var result = _session.ExecuteRequest(query).Items.Single() as CheckAddRsType;

            result.EnsureNotNull("result");

            if (result.StatusSeverity == "Error")
            {
                throw new QuickBooksException(result.StatusMessage);
            }

            return new QbResult<CheckRet>(result.CheckRet, result);
        }
    }
}
