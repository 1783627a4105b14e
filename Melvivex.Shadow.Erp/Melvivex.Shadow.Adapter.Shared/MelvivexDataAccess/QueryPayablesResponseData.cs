/*
 * Holds one payable row from the payables query. It covers payable and optional receivable ids,
 * vendor and customer details, invoice figures, dates and status flags, the applied discount rate
 * and custom display fields. JsonConvert fills it through its public setters.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public class QueryPayablesResponseData
    {
        public Guid? ReceivableId { get; set; }
        public Guid? PayableId { get; set; }

        /// <summary>
        /// Summary of a linked receivable. Its InvoiceAmount and DueDate are separate from the
        /// payable's fields of the same names.
        /// </summary>
        public class ReceivableData
        {
            public decimal InvoiceAmount { get; set; }
            public DateTime? DueDate { get; set; }
        }

        public ReceivableData Receivable { get; set; }
        public Guid CustomerAddressBookId { get; set; }
        public Guid VendorCompanyId { get; set; }
        public string VendorName { get; set; }
        public string DiscountStrategyName { get; set; }
        public Guid? CustomerCompanyNodeId { get; set; }
        public string CustomerCompanyNodeName { get; set; }
        public string PurchaseOrder { get; set; }
        public string InvoiceNumber { get; set; }
        public decimal InvoiceAmount { get; set; }
        public string DisplayStatus { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public InvoiceStatus InvoiceStatus { get; set; }
        public DateTime? ScheduledPayDate { get; set; }
        public DateTime? CloseDate { get; set; }
        public DateTime? DueDate { get; set; }
        public decimal Balance { get; set; }
        public bool IsLinkable { get; set; }
        public bool IsCreditMemo { get; set; }
        public bool IsSync { get; set; }
        /// <summary>
        /// ReceivedDate is not nullable, so an omitted value leaves DateTime.MinValue.
        /// </summary>
        public DateTime ReceivedDate { get; set; }
        public bool IsOutOfBandReceivable { get; set; }
        public bool IsAccountsPayableInboxItem { get; set; }
        public bool IsGeneratedAccountsPayableInboxItemBill { get; set; }
        public bool IsKeyed { get; set; }
        public bool IsVerified { get; set; }
        public bool IsUserActionRequired { get; set; }
        public bool IsLateFeeActive { get; set; }
        public RateInfo AppliedRate { get; set; }

        public class InvoiceCustomDisplayField
        {
            public string Label { get; set; }
            /// <summary>
            /// Value is typed object, so Json.NET fills it with whatever JSON type arrives, such as
            /// a string, a number or a JToken.
            /// </summary>
            public object Value { get; set; }
        }
        public ICollection<InvoiceCustomDisplayField> CustomDisplayFields { get; set; }

        /// <summary>
        /// This has no setter, so deserialization never sets it, and it always equals
        /// CustomerAddressBookId.
        /// </summary>
        public Guid AddressBookId { get { return CustomerAddressBookId; } }

        public string AddressBookClientReferenceId { get; set; }
    }
}
