/*
 * Contract for reading deleted transactions and deleted list items, each filtered by its own
 * criteria type.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface IDeletedItemRepository
    {
        QueryResponse<TxnDeletedRet> DeletedTransactions(DeletedTransactionQueryCriteria criteria);

        QueryResponse<ListDeletedRet> DeletedListItems(DeletedListQueryCriteria criteria);
    }
}
