/*
 * Maps each of ten sync type names to the plural entity label it syncs as, covering
 * ErpInvoiceFromVendor as well as the names used in StoredProcedureNames.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Dynamics.Repositories
{
    class SyncEntityTypeDictionary : Dictionary<string, string>
    {
        /// <summary>
        /// Each new instance fills itself; Add would throw if a key were repeated here.
        /// </summary>
        public SyncEntityTypeDictionary()
        {
            Add("GPCustomer", "Customers");
            Add("GPVendor", "Vendors");
            Add("GPReceivable", "ReceivablesDetail");
            Add("GPPayable", "PayablesSummary");
            Add("GPPayableCheck", "PaymentsMadeHistory");
            Add("GPCheckbook", "BankAccounts");
            Add("GPPaymentCommand", "PaymentCommands");
            Add("GPVendorPayment", "VendorPayments");
            Add("GPPaymentFromCustomer", "PaymentsFromCustomers");
            Add("ErpInvoiceFromVendor", "InvoicesFromVendors");
        }
    }
}
