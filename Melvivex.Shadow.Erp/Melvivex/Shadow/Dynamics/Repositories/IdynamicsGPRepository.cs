/*
 * GP batch and record writes for payment history, inbound payables and customer payments: creating
 * batch headers, inserting payment headers, fetching the next payment numbers and adding payables
 * to a batch.
 */
using Melvivex.ContextData;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Dynamics.Processors.ImporterTypes;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    public interface IDynamicsGPRepository
    {
        bool CreateBatchHeaderRecordForPaymentHistory(string batchName, string checkbookId);

        bool CreateBatchHeaderRecordForInboundPayables(string batchName);

        bool CreateBatchHeaderRecordForPaymentsFromCustomer(string batchName, string bankAccountRefId);

        /// <summary>
        /// Header inserts and next-number queries take the server DSN, company database and
        /// credentials as arguments, so the caller chooses which company they reach; the batch
        /// methods take none.
        /// </summary>
        GPRepositoryResult<InProcessPaymentHistory> InsertPaymentHistoryHeader(
            string systemSqlDsn,
            string gpCompanyDb,
            string userId,
            string password,
            InProcessPaymentHistory entity);

        GPRepositoryResult<InProcessPaymentFromCustomer> InsertPaymentsFromCustomerHeader(
            string systemSqlDsn,
            string gpCompanyDb,
            string userId,
            string password,
            InProcessPaymentFromCustomer entity);

        string QueryNextPaymentNumberFromGP(
            string systemSqlDsn,
            string gpCompanyDb,
            string userId,
            string password,
            string batchName);

        string QueryNextReceivablePaymentNumberFromGP(
            string systemSqlDsn,
            string gpCompanyDb,
            string userId,
            string password,
            string batchName);

        /// <summary>
        /// Besides the bool result, a numeric code comes back through errorCode.
        /// </summary>
        bool InsertInboundPayableIntoBatch(string batchName, ErpInvoiceFromVendor payable, out int errorCode);
    }
}
