/*
 * Maps each transport type to its SyncEntryType. ExportPayload and ImportPayload build one and
 * enumerate its values to create a slot per type, so a type missing here gets no slot in those
 * payloads.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DORSANO.Sync.Contracts.QuickBooks;

namespace DORSANO.Sync.Contracts
{
    [Serializable]
    public class SyncEntryTypeDictionary : Dictionary<Type, SyncEntryType>
    {
        /// <summary>
        /// Keys must be distinct or Add throws ArgumentException. The values must be distinct too,
        /// since the payload constructors Add each value into their own dictionaries and a repeated
        /// value would throw there.
        /// </summary>
        public SyncEntryTypeDictionary()
        {
            this.Add(typeof(TransportGLAccount), SyncEntryType.GLAccount);
            this.Add(typeof(TransportBankAccount), SyncEntryType.BankAccount);
            this.Add(typeof(TransportClassItem), SyncEntryType.ClassItem);
            this.Add(typeof(TransportTerms), SyncEntryType.Terms);
            this.Add(typeof(TransportTemplate), SyncEntryType.Template);
            this.Add(typeof(TransportUnitOfMeasureSet), SyncEntryType.UnitOfMeasureSet);
            this.Add(typeof(TransportInventoryItem), SyncEntryType.InventoryItem);
            this.Add(typeof(TransportCustomer), SyncEntryType.Customer);
            this.Add(typeof(TransportVendor), SyncEntryType.Vendor);
            this.Add(typeof(TransportReceivable), SyncEntryType.Receivable);
            this.Add(typeof(TransportCustomerPayment), SyncEntryType.CustomerPayment);
            this.Add(typeof(TransportBill), SyncEntryType.Bill);
            this.Add(typeof(TransportVendorPayment), SyncEntryType.VendorPayment);
            this.Add(typeof(TransportFeePayment), SyncEntryType.FeePayment);
            this.Add(typeof(TransportPaymentCommand), SyncEntryType.PaymentCommand);
        }

        /// <summary>
        /// Deserialization builds the instance here from the serialized entries, so the default
        /// constructor's Add calls do not run again.
        /// </summary>
        protected SyncEntryTypeDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
