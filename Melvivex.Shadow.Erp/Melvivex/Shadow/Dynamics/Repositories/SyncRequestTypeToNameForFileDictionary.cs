/*
 * Maps ten domain record types to fixed name strings, for example GPPayable to OpenPayables and
 * GPVendorPayment to NonVpPayments. Unlike the singleton dictionaries, each new instance builds a
 * fresh map. Dictionary.Add throws if a type is added twice.
 */
namespace Melvivex.Shadow.Dynamics.Repositories
{
    using System;
    using System.Collections.Generic;
    using Core.Shadow.DataInterface;
    using Domain;

    internal class SyncRequestTypeToNameForFileDictionary : Dictionary<Type, string>
    {
        public SyncRequestTypeToNameForFileDictionary()
        {
            Add(typeof(GPVendor), "Vendors");
            Add(typeof(GPPayable), "OpenPayables");
            Add(typeof(GPCustomer), "Customers");
            Add(typeof(GPPaymentCommand), "PaymentCommands");
            Add(typeof(GPCheckbook), "BankAccounts");
            Add(typeof(GPPayableCheck), "PaymentsMade");
            Add(typeof(GPVendorPayment), "NonVpPayments");
            Add(typeof(GPReceivable), "OpenReceivables");
            Add(typeof(GPPaymentFromCustomer), "PaymentsReceived");
            Add(typeof(ErpInvoiceFromVendor), "InvoicesReceived");
        }
    }
}
