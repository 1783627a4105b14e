/*
 * Shared lookup from sync entity type names to the labels shown to users. Most keys map to a
 * friendlier label, for example PayablesSummary to Open Payables and VendorPayments to Non-VP
 * Payments.
 */
namespace Melvivex.Shadow.Dynamics.Repositories
{
    using System.Collections.Generic;

    internal class SyncEntityTypeToDisplayStringDictionary : Dictionary<string, string>
    {
        /// <summary>
        /// Built once by the static initializer and reached only through Instance. Dictionary.Add
        /// throws on a duplicate key, so a repeated entry in the constructor would make the type
        /// fail to initialize.
        /// </summary>
        private static readonly SyncEntityTypeToDisplayStringDictionary _instance
            = new SyncEntityTypeToDisplayStringDictionary();

        private SyncEntityTypeToDisplayStringDictionary()
        {
            Add("Customers", "Customers");
            Add("Vendors", "Vendors");

            Add("ReceivablesDetail", "Open Receivables");
            Add("PayablesSummary", "Open Payables");
            Add("PaymentsMadeHistory", "Payments Made");
            Add("BankAccounts", "Bank Accounts");
            Add("PaymentCommands", "Payment Commands");
            Add("VendorPayments", "Non-VP Payments");
            Add("PaymentsFromCustomers", "Payments Received");
            Add("InvoicesFromVendors", "Invoices Received");
        }

        public static SyncEntityTypeToDisplayStringDictionary Instance
        {
            get { return _instance; }
        }
    }
}
