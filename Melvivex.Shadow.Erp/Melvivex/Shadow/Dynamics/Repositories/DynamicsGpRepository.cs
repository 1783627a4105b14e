/*
 * Writes vendor payables, vendor payment headers and customer cash receipts into a GP company
 * database. It also creates the batch headers they go into and fetches next voucher and payment
 * numbers. Every call opens a fresh NHibernate session and runs stored procedures over its raw
 * connection. Batch creation, the AP voucher query and payable insertion take their connection
 * details from the context given at construction, while the other methods take DSN, company
 * database, user and password as arguments. Each procedure call reads back an @O_iErrorState
 * output; a nonzero value is logged and becomes a false or failed result rather than an exception,
 * but exceptions from opening the session or executing a command reach the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using log4net;
using Melvivex.ContextData;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataInterface;
using Melvivex.Shadow.Dynamics.Processors.ImporterTypes;
using Melvivex.Shadow.Dynamics.Utilities;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    /// <summary>
    /// Keeps no session or command between calls, only the connection context and logger, so each
    /// method opens and disposes its own connection; inserting a payable opens two, one inside the
    /// voucher-number query.
    /// </summary>
    public class DynamicsGpRepository : IDynamicsGPRepository
    {
        /// <summary>
        /// Supplies the DSN, company database, user and password for the batch-header methods,
        /// QueryNextAPVoucherNumberFromGP and InsertInboundPayableIntoBatch.
        /// </summary>
        private readonly IGPConnectionContextData _connectionContextData;
        private readonly ILog _log;

        public DynamicsGpRepository(IGPConnectionContextData connectionContextData)
        {
            connectionContextData.RequireNotNull("connectionContextData");

            _connectionContextData = connectionContextData;
            // The logger is keyed by the runtime type, so a subclass logs under its own name.
            _log = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// Payment-history batch: series 4, source PM_Payment, origin 3, tied to the given
        /// checkbook; a null or empty checkbookId leaves the checkbook parameter off, as
        /// CreateBatch decides.
        /// </summary>
        public bool CreateBatchHeaderRecordForPaymentHistory(string batchName, string checkbookId)
        {
            return CreateBatch(batchName, "Payments to vendor from Melvivex", 4, "PM_Payment", 3, checkbookId);
        }

        /// <summary>
        /// Payables batch: the same series 4 as payment history but source PM_Trxent and origin 1,
        /// and no checkbook parameter is ever sent.
        /// </summary>
        public bool CreateBatchHeaderRecordForInboundPayables(string batchName)
        {
            return CreateBatch(batchName, "Vendor payables from Melvivex", 4, "PM_Trxent", 1);
        }

        /// <summary>
        /// Customer-receipt batch: series 3, source RM_Cash, origin 2, with the bank account
        /// reference passed as the checkbook id.
        /// </summary>
        public bool CreateBatchHeaderRecordForPaymentsFromCustomer(string batchName, string bankAccountRefId)
        {
            return CreateBatch(batchName, "Payments from customers via Melvivex", 3, "RM_Cash", 2, bankAccountRefId);
        }

        /// <summary>
        /// Adds one manual-check header to a batch via taPMManualCheck using the connection
        /// arguments passed in, not the constructor's context. The result carries the same entity
        /// instance either way, with Success true on error state 0, and otherwise Success false
        /// with a Message built from the error state and string.
        /// </summary>
        public GPRepositoryResult<InProcessPaymentHistory> InsertPaymentHistoryHeader(string systemSqlDsn, string gpCompanyDb, string userId, string password,
            InProcessPaymentHistory entity)
        {
            entity.RequireNotNull("entity");

            // Entity is set up front so the caller gets it back whether the insert succeeds or
            // fails.
            var result = new GPRepositoryResult<InProcessPaymentHistory> {Entity = entity};

            using (var session = NHibernateHelper.OpenSession(systemSqlDsn, gpCompanyDb, userId, password, true))
            {
                using (var cmd = session.Connection.CreateCommand())
                {
                    cmd.CommandText = "taPMManualCheck";
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@I_vBACHNUMB", entity.BatchName));
                    cmd.Parameters.Add(new SqlParameter("@I_vPMNTNMBR", entity.CheckVoucherNumber));
                    cmd.Parameters.Add(new SqlParameter("@I_vVENDORID", entity.VendorId));
                    cmd.Parameters.Add(new SqlParameter("@I_vDOCNUMBR", entity.CheckNumber));
                    cmd.Parameters.Add(new SqlParameter("@I_vDOCAMNT", entity.CheckAmount));
                    cmd.Parameters.Add(new SqlParameter("@I_vCHEKBKID", entity.BankAccountId));
                    // The check date goes in as text in month/day/year order rather than as a
                    // typed date parameter.
                    cmd.Parameters.Add(new SqlParameter("@I_vDOCDATE", entity.CheckDate.ToString("MM/dd/yyyy")));
                    // A bare constant 0 converts implicitly to SqlDbType, so new
                    // SqlParameter(name, 0) would bind to the type-only constructor and send no
                    // value; Convert.ToInt32(0) is not a constant and picks the value overload.
                    cmd.Parameters.Add(new SqlParameter("@I_vPYENTTYP", Convert.ToInt32(0)));
                    cmd.Parameters.Add(new SqlParameter("@I_vTRXDSCRN", entity.Comment));
                    cmd.Parameters.Add(new SqlParameter("@I_vCREATEDIST", 1)); // this will generate the posting lines

                    var retErrState = new SqlParameter("@O_iErrorState", SqlDbType.Int) {Direction = ParameterDirection.Output};
                    var retErrString = new SqlParameter("@oErrString", SqlDbType.VarChar, 2000) {Direction = ParameterDirection.Output};

                    cmd.Parameters.Add(retErrState);
                    cmd.Parameters.Add(retErrString);

                    cmd.ExecuteNonQuery();

                    // Output parameters are filled only once ExecuteNonQuery returns, so the state
                    // must be read after it; zero means success.
                    int errorCode = (int) retErrState.Value;
                    if (errorCode != 0)
                    {
                        object errString = retErrString.Value ?? string.Empty;
                        _log.ErrorFormat("Failed to insert check header to Batch {0}, error state: {1}, error string: {2}", entity.BatchName, errorCode, errString);

                        result.Success = false;
                        // For example, state 2 with error text X gives the message "Error state =
                        // 2, Message = X"; the first cast repeats the read done above.
                        result.Message = string.Format("Error state = {0}, Message = {1}", ((int) retErrState.Value), retErrString.Value);
                    }
                    else
                    {
                        result.Success = true;
                    }

                    return result;
                }
            }
        }

        public GPRepositoryResult<InProcessPaymentFromCustomer> InsertPaymentsFromCustomerHeader(string systemSqlDsn, string gpCompanyDb, string userId, string password,
            InProcessPaymentFromCustomer entity)
        {
            entity.RequireNotNull("entity");

            var result = new GPRepositoryResult<InProcessPaymentFromCustomer> {Entity = entity};

            using (NHibernate.ISession session = NHibernateHelper.OpenSession(systemSqlDsn, gpCompanyDb, userId, password, true))
            {
                using (IDbCommand cmd = session.Connection.CreateCommand())
                {
                    cmd.CommandText = "taRMCashReceiptInsert";
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@I_vBACHNUMB", entity.BatchName));
                    cmd.Parameters.Add(new SqlParameter("@I_vCUSTNMBR", entity.CustomerRefId));
                    cmd.Parameters.Add(new SqlParameter("@I_vDOCNUMBR", entity.PaymentDocumentNumber));
                    cmd.Parameters.Add(new SqlParameter("@I_vDOCDATE", entity.PaymentDate.ToString("MM/dd/yyyy")));
                    cmd.Parameters.Add(new SqlParameter("@I_vORTRXAMT", entity.PaymentAmount));
                    // The payment date serves as both the document date and the GL posting date,
                    // each as month/day/year text.
                    cmd.Parameters.Add(new SqlParameter("@I_vGLPOSTDT", entity.PaymentDate.ToString("MM/dd/yyyy")));
                    cmd.Parameters.Add(new SqlParameter("@I_vCSHRCTYP", Convert.ToInt32(0)));
                    cmd.Parameters.Add(new SqlParameter("@I_vCHEKBKID", entity.BankAccountRefId));
                    cmd.Parameters.Add(new SqlParameter("@I_vCHEKNMBR", entity.ReferenceNumber));
                    // The description is shortened by TruncateWithEllipsis with a limit of 30
                    // before it is sent.
                    cmd.Parameters.Add(new SqlParameter("@I_vTRXDSCRN", entity.Comment.TruncateWithEllipsis(30)));
                    cmd.Parameters.Add(new SqlParameter("@I_vLSTUSRED", userId));
                    cmd.Parameters.Add(new SqlParameter("@I_vCREATEDIST", 1)); // this will generate the posting lines
                    // This constructor overload sets only the BigInt type; no value is assigned to
                    // the parameter.
                    cmd.Parameters.Add(new SqlParameter("@I_vRequesterTrx", SqlDbType.BigInt));

                    var retErrState = new SqlParameter("@O_iErrorState", SqlDbType.Int) {Direction = ParameterDirection.Output};
                    var retErrString = new SqlParameter("@oErrString", SqlDbType.VarChar, 2000) {Direction = ParameterDirection.Output};

                    cmd.Parameters.Add(retErrState);
                    cmd.Parameters.Add(retErrString);

                    cmd.ExecuteNonQuery();

                    int errorCode = (int) retErrState.Value;
                    if (errorCode != 0)
                    {
                        object errString = retErrString.Value ?? string.Empty;
                        _log.ErrorFormat("Failed to insert payment from customer into Batch {0}, error state: {1}, error string: {2}", entity.BatchName, errorCode, errString);
                        
                        result.Success = false;
                        result.Message = string.Format("Error state = {0}, Message = {1}", ((int) retErrState.Value), retErrString.Value);
                    }
                    else
                    {
                        result.Success = true;
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Fetches the next payables voucher number through taGetPMNextVoucherNumber using the
        /// constructor's context. A nonzero error state is only logged and the output is still
        /// read; null or empty becomes string.Empty, anything else is trimmed, so "  VCH001  "
        /// returns "VCH001".
        /// </summary>
        public string QueryNextAPVoucherNumberFromGP()
        {
            string nextVoucherNumber;
            using (NHibernate.ISession session = NHibernateHelper.OpenSession(_connectionContextData.SystemSqlDsn, _connectionContextData.CompanyDbName, _connectionContextData.User, _connectionContextData.Password, true))
            {
                using (IDbCommand cmd = session.Connection.CreateCommand())
                {
                    cmd.CommandText = "taGetPMNextVoucherNumber";
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@I_sCNTRLTYP", SqlDbType.BigInt));

                    var retVoucherNumber = new SqlParameter("@O_vCNTRLNUM", SqlDbType.VarChar, 21) {Direction = ParameterDirection.Output};

                    cmd.Parameters.Add(retVoucherNumber);
                    SqlParameter retErrState = new SqlParameter("@O_iErrorState", SqlDbType.Int) {Direction = ParameterDirection.Output};
                    cmd.Parameters.Add(retErrState);

                    cmd.ExecuteNonQuery();

                    int errorCode = (int) retErrState.Value;
                    if (errorCode !=0)
                    {
                        _log.ErrorFormat("Failed to create Next voucher number. Error: {0}", errorCode);
                    }

                    // Casting with "as string" yields null when the output holds DBNull, and the
                    // empty check below then returns string.Empty.
                    nextVoucherNumber = retVoucherNumber.Value as string;
                }
            }

            if (string.IsNullOrEmpty(nextVoucherNumber))
                return String.Empty;

            return nextVoucherNumber.Trim();
        }

        public string QueryNextPaymentNumberFromGP(string systemSqlDsn, string gpCompanyDb, string userId, string password, string batchName)
        {
            string nextPaymentNumber;

            using (NHibernate.ISession session = NHibernateHelper.OpenSession(systemSqlDsn, gpCompanyDb, userId, password, true))
            {
                using (IDbCommand cmd = session.Connection.CreateCommand())
                {
                    cmd.CommandText = "taGetPMNextPaymentNumber";
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@I_vInc_Dec", 1));

                    var retPaymentNumber = new SqlParameter("@O_iPMNPYNBR", SqlDbType.VarChar, 21) {Direction = ParameterDirection.Output};

                    cmd.Parameters.Add(retPaymentNumber);
                    SqlParameter retErrState = new SqlParameter("@O_iErrorState", SqlDbType.Int) {Direction = ParameterDirection.Output};
                    cmd.Parameters.Add(retErrState);

                    cmd.ExecuteNonQuery();

                    if ((int) retErrState.Value != 0)
                    {
                        _log.ErrorFormat("Failed to create Next payment number for batch {0}", batchName);
                    }

                    nextPaymentNumber = retPaymentNumber.Value as string;
                }
            }

            if (string.IsNullOrEmpty(nextPaymentNumber))
                return String.Empty;

            return nextPaymentNumber.Trim();
        }

        public string QueryNextReceivablePaymentNumberFromGP(string systemSqlDsn, string gpCompanyDb, string userId, string password, string batchName)
        {
            string nextPaymentNumber;

            using (NHibernate.ISession session = NHibernateHelper.OpenSession(systemSqlDsn, gpCompanyDb, userId, password, true))
            {
                using (IDbCommand cmd = session.Connection.CreateCommand())
                {
                    cmd.CommandText = "taGetPaymentNumber";
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@I_vDOCTYPE", 9)); // Payment
                    cmd.Parameters.Add(new SqlParameter("@I_vInc_Dec", 1));

                    var retPaymentNumber = new SqlParameter("@O_vDOCNumber", SqlDbType.VarChar, 21) {Direction = ParameterDirection.Output};

                    cmd.Parameters.Add(retPaymentNumber);
                    var retErrState = new SqlParameter("@O_iErrorState", SqlDbType.Int) {Direction = ParameterDirection.Output};
                    cmd.Parameters.Add(retErrState);

                    cmd.ExecuteNonQuery();

                    if ((int) retErrState.Value != 0)
                    {
                        _log.ErrorFormat("Failed to create Next receivable payment number for batch {0}", batchName);
                    }

                    nextPaymentNumber = retPaymentNumber.Value as string;
                }
            }

            if (string.IsNullOrEmpty(nextPaymentNumber))
                return String.Empty;

            return nextPaymentNumber.Trim();
        }

        /// <summary>
        /// Inserts one vendor invoice into a payables batch and returns true only when
        /// taPMTransactionInsert reports error state 0, which is also handed back through
        /// errorCode. The voucher number is fetched first, on its own session, and then keys both
        /// the transaction and the notes upsert. The notes step runs only after a successful insert
        /// with non-empty AdditionalNotes; its result is not checked, and an exception from it
        /// propagates.
        /// </summary>
        public bool InsertInboundPayableIntoBatch(string batchName, ErpInvoiceFromVendor payable, out int errorCode)
        {
            bool success = true;
            
            payable.RequireNotNull("payable");

            string voucherNumber = QueryNextAPVoucherNumberFromGP();

            using (NHibernate.ISession session = NHibernateHelper.OpenSession(_connectionContextData.SystemSqlDsn, _connectionContextData.CompanyDbName, _connectionContextData.User, _connectionContextData.Password, true))
            {
                // get ten99 info from PM00200.
                bool is1099;
                using (var cmd = session.Connection.CreateCommand())
                {
                    // NOLOCK reads the vendor row without waiting on locks, and top 1 limits
                    // ExecuteScalar to a single TEN99TYPE value.
                    cmd.CommandText = @"select top 1 TEN99TYPE
                                            from PM00200 WITH (NOLOCK)
                                            WHERE VENDORID = @VendorRefId";
                    cmd.CommandType = CommandType.Text;

                    cmd.Parameters.Add(new SqlParameter("@VendorRefId", payable.VendorRefId));

                    // Any value other than 1 counts as 1099, and so does a missing vendor:
                    // ExecuteScalar returns null, Convert.ToInt32(null) gives 0, and 0 != 1 is
                    // true. A TEN99TYPE of 1 gives false and 4 gives true.
                    is1099 = Convert.ToInt32(cmd.ExecuteScalar()) != 1;
                }

                using (var cmd = session.Connection.CreateCommand())
                {
                    cmd.CommandText = "taPMTransactionInsert";
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@I_vBACHNUMB", batchName));
                    cmd.Parameters.Add(new SqlParameter("@I_vVCHNUMWK", voucherNumber));
                    cmd.Parameters.Add(new SqlParameter("@I_vVENDORID", payable.VendorRefId));
                    cmd.Parameters.Add(new SqlParameter("@I_vDOCNUMBR", payable.InvoiceNumber));
                    cmd.Parameters.Add(new SqlParameter("@I_vDOCTYPE", payable.PayableDocumentType));
                    cmd.Parameters.Add(new SqlParameter("@I_vDOCDATE", payable.InvoiceDate));
                    cmd.Parameters.Add(new SqlParameter("@I_vVADCDTRO", payable.DerivedRemitToAddressId));
                    cmd.Parameters.Add(new SqlParameter("@I_vVADDCDPR", payable.DerivedDefaultAddressId));
                    cmd.Parameters.Add(new SqlParameter("@I_vTAXSCHID", payable.DerivedTaxSchedule));
                    cmd.Parameters.Add(new SqlParameter("@I_vDUEDATE", payable.DueDate));
                    cmd.Parameters.Add(new SqlParameter("@I_vPORDNMBR", payable.PurchaseOrderNumber));
                    cmd.Parameters.Add(new SqlParameter("@I_vTRXDSCRN", payable.Description));
                    cmd.Parameters.Add(new SqlParameter("@I_vCREATEDIST", Convert.ToInt32(1)));
                    cmd.Parameters.Add(new SqlParameter("@I_vDOCAMNT", payable.TotalAmount));
                    // The purchase amount is derived from the total as total + trade discount −
                    // shipping − charges; for example, total 500, discount 10, shipping 25 and
                    // charges 5 give 500 + 10 − 25 − 5 = 480.
                    cmd.Parameters.Add(new SqlParameter("@I_vPRCHAMNT", payable.TotalAmount + payable.TradeDiscountAmount - payable.ShippingAmount - payable.Charges));
                    cmd.Parameters.Add(new SqlParameter("@I_vTRDISAMT", payable.TradeDiscountAmount));
                    cmd.Parameters.Add(new SqlParameter("@I_vFRTAMNT", payable.ShippingAmount));
                    cmd.Parameters.Add(new SqlParameter("@I_vMSCCHAMT", payable.Charges));
                    // The charge amount is the full document total, the same value sent as
                    // @I_vDOCAMNT.
                    cmd.Parameters.Add(new SqlParameter("@I_vCHRGAMNT", payable.TotalAmount));

                    // The 1099 amount, equal to the document total, is added only when the vendor
                    // lookup above set is1099; otherwise the parameter is left off.
                    if (is1099)
                        cmd.Parameters.Add(new SqlParameter("@I_vTEN99AMNT", payable.TotalAmount));

                    var retErrState = new SqlParameter("@O_iErrorState", SqlDbType.Int) {Direction = ParameterDirection.Output};
                    var retErrString = new SqlParameter("@oErrString", SqlDbType.VarChar, 2000) {Direction = ParameterDirection.Output};
                    cmd.Parameters.Add(retErrState);
                    cmd.Parameters.Add(retErrString);

                    cmd.ExecuteNonQuery();

                    // Every path that completes ExecuteNonQuery assigns errorCode here, which
                    // satisfies the out parameter.
                    errorCode = (int) retErrState.Value;
                    if (errorCode != 0)
                    {
                        success = false;

                        object errString = retErrString.Value ?? string.Empty;
                        // Format arguments are numbered by position: {1} and {2} are the state and
                        // error string, and {3}, {4}, {5} map to MelvivexId, VendorRefId and
                        // InvoiceNumber.
                        _log.ErrorFormat("Failed to insert inbound payable into GP. Batch: {0}, MelvivexRefID: {3}, VendorID: {4}, Invoice#: {5}, error state: {1}, error string: {2}", batchName, errorCode, errString, payable.MelvivexId, payable.VendorRefId, payable.InvoiceNumber);
                    }
                }

                // if transaction inserted successfully, insert the invoice notes into the 'UDD' table we've created using
                // the gp utility Dexterity Dictionary
                if (success && !String.IsNullOrEmpty(payable.AdditionalNotes))
                {
                    using (var cmd = session.Connection.CreateCommand())
                    {
                        // Runs on the same session as the insert and keys the notes by batch name
                        // plus the voucher number fetched at the start.
                        cmd.CommandText = "MELVIVEX.UpsertPayableAdditionalNotes";
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Parameters.Add(new SqlParameter("@BatchName", batchName));
                        cmd.Parameters.Add(new SqlParameter("@VoucherNumber", voucherNumber));
                        cmd.Parameters.Add(new SqlParameter("@AdditionalNotes", payable.AdditionalNotes));

                        cmd.ExecuteNonQuery();
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Backs the three batch-header methods: calls taCreateUpdateBatchHeaderRcd with the
        /// constructor's context and returns true only when the error state is 0. The header starts
        /// with a zero document amount, zero transaction count and a GL post date of the machine's
        /// current local date as month/day/year text.
        /// </summary>
        private bool CreateBatch(string batchName, string bchcomnt, int series, string bchsourc, int origin, string checkbookId = null)
        {
            bool success = false;

            using (NHibernate.ISession session = NHibernateHelper.OpenSession(_connectionContextData.SystemSqlDsn, _connectionContextData.CompanyDbName, _connectionContextData.User, _connectionContextData.Password, true))
            {
                using (IDbCommand cmd = session.Connection.CreateCommand())
                {
                    cmd.CommandText = "taCreateUpdateBatchHeaderRcd";
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@I_vBACHNUMB", batchName));
                    cmd.Parameters.Add(new SqlParameter("@I_vBCHCOMNT", bchcomnt));
                    cmd.Parameters.Add(new SqlParameter("@I_vSERIES", series));
                    cmd.Parameters.Add(new SqlParameter("@I_vDOCAMT", Convert.ToInt32(0)));
                    cmd.Parameters.Add(new SqlParameter("@I_vGLPOSTDT", DateTime.Now.ToString("MM/dd/yyyy")));
                    cmd.Parameters.Add(new SqlParameter("@I_vBCHSOURC", bchsourc));
                    cmd.Parameters.Add(new SqlParameter("@I_vORIGIN", origin));
                    // Null and empty checkbookId both omit the parameter entirely rather than
                    // sending an empty value.
                    if (!string.IsNullOrEmpty(checkbookId))
                        cmd.Parameters.Add(new SqlParameter("@I_vCHEKBKID", checkbookId));
                    cmd.Parameters.Add(new SqlParameter("@I_vNUMOFTRX", Convert.ToInt32(0)));
                    var retErrState = new SqlParameter("@O_iErrorState", SqlDbType.Int) {Direction = ParameterDirection.Output};
                    var retErrString = new SqlParameter("@oErrString", SqlDbType.VarChar, 2000) {Direction = ParameterDirection.Output};
                    cmd.Parameters.Add(retErrState);
                    cmd.Parameters.Add(retErrString);

                    cmd.ExecuteNonQuery();

                    int errorCode = (int) retErrState.Value;
                    if (errorCode != 0)
                    {
                        object errString = retErrString.Value ?? string.Empty;
                        _log.ErrorFormat("Failed to create Batch {0}, error state: {1}, error string: {2}", batchName, errorCode, errString);
                    }
                    else
                    {
                        success = true;
                    }
                }
            }

            return success;
        }
    }
}
