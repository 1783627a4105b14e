/*
 * Builds deleted-item queries from criteria, sends them through the injected session and wraps the
 * first response item. Transactions and list items follow the same steps, each with its own
 * request and response types. Optional criteria become filters only when they are set.
 */
using System.Linq;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;


namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    public class DeletedItemRepository : IDeletedItemRepository
    {
        /// <summary>
        /// Session the caller supplies; every request in this class goes through it.
        /// </summary>
        private readonly IQbSession _session;

        public DeletedItemRepository(IQbSession session)
        {
            _session = session;
        }


        /// <summary>
        /// A filter is added only when its criterion is present, so null criteria fields leave that
        /// part of the query open. Returns null, not an empty response, when the first response
        /// item is not a TxnDeletedQueryRsType or holds no deleted records.
        /// </summary>
        public QueryResponse<TxnDeletedRet> DeletedTransactions(DeletedTransactionQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");

            var request = new TxnDeletedQueryRqType();

            if (criteria.FromDeletedDate.HasValue)
                request.DeletedDateRangeFilter = new DeletedDateRangeFilter { FromDeletedDate = criteria.FromDeletedDate };

            // A non-null but empty DeletedTypes still gets copied, giving an empty TxnDelType
            // array rather than leaving the field unset.
            if (criteria.DeletedTypes != null)
                request.TxnDelType = criteria.DeletedTypes.ToArray();

            // Only the first response item is read, and the as cast turns any other type into
            // null, which the next line returns as null.
            var result = _session.ExecuteRequest(request).Items[0] as TxnDeletedQueryRsType;
            return result != null && result.TxnDeletedRet != null ? new QueryResponse<TxnDeletedRet>(new ResponseStatus(result), result.TxnDeletedRet) : null;
        }

        /// <summary>
        /// Same flow as DeletedTransactions, with ListDelType in place of TxnDelType and the same
        /// null return when nothing usable comes back.
        /// </summary>
        public QueryResponse<ListDeletedRet> DeletedListItems(DeletedListQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");

            var request = new ListDeletedQueryRqType();

            if (criteria.FromDeletedDate.HasValue)
                request.DeletedDateRangeFilter = new DeletedDateRangeFilter { FromDeletedDate = criteria.FromDeletedDate };

            if (criteria.DeletedTypes != null)
                request.ListDelType = criteria.DeletedTypes.ToArray();

            var result = _session.ExecuteRequest(request).Items[0] as ListDeletedQueryRsType;
            return result != null && result.ListDeletedRet != null ? new QueryResponse<ListDeletedRet>(new ResponseStatus(result), result.ListDeletedRet) : null;
        }
    }
}
