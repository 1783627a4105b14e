/*
 * Carries one bill between the accounting package and the sync, on top of TransportEntryBase's
 * identity fields. Address and CheckPaymentIds are fixed instances created with each bill and
 * filled in place. ExpenseLines and LineItems start empty but can be swapped whole through the
 * second constructor or the Set methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportBill : TransportEntryBase
    {
        public TransportBill()
        {
        }

        /// <summary>
        /// Stores both references as given, without copying; passing null makes the matching getter
        /// return null.
        /// </summary>
        public TransportBill(Collection<TransportBillExpenseLine> expenseLines,
            Collection<TransportBillLineItem> lineItems)
        {
            this._expenseLines = expenseLines;
            this._lineItems = lineItems;
        }

        public string Vendor { get; set; }

        public string VendorEmailAddress { get; set; }

        public TransportAddress Address => this._address;

        public string PurchaseOrderNumber { get; set; }

        public DateTime? BillDate { get; set; }

        public DateTime? ScheduledPaymentDate { get; set; }

        /// <summary>
        /// Unlike BillDate, this is non-nullable, so an unset due date reads as default(DateTime).
        /// </summary>
        public DateTime DueDate { get; set; }

        public string ReferenceNumber { get; set; }

        public decimal AmountDue { get; set; }

        public decimal Balance { get; set; }

        public string CurrencyCode { get; set; }

        [HashIgnore]
        public Collection<string> CheckPaymentIds => this._checkPaymentIds;

        public string Terms { get; set; }

        [HashIgnore]
        public string Memo { get; set; }

        public Collection<TransportBillExpenseLine> ExpenseLines => this._expenseLines;

        public Collection<TransportBillLineItem> LineItems => this._lineItems;

        public string AccountingPackageSellerKey { get; set; }

        public bool IsBlocked { get; set; }

        [HashIgnore]
        public SyncInvoiceStatus? InvoiceStatus { get; set; }

        [HashIgnore]
        public Guid MelvivexSellerId { get; set; }

        /// <summary>
        /// Null until a caller assigns a dictionary.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "This is used when creating the object.")]
        public Dictionary<string, string> CustomFields { get; set; }

        /// <summary>
        /// Replaces the collection reference; the bill then shares the caller's collection, so
        /// later changes to it show through ExpenseLines.
        /// </summary>
        public void SetExpenseItems(Collection<TransportBillExpenseLine> expenseLines)
        {
            this._expenseLines = expenseLines;
        }

        /// <summary>
        /// Same replacement rule as SetExpenseItems, applied to LineItems.
        /// </summary>
        public void SetInventoryItems(Collection<TransportBillLineItem> inventoryLines)
        {
            this._lineItems = inventoryLines;
        }

        private readonly TransportAddress _address = new TransportAddress();

        private readonly Collection<string> _checkPaymentIds = new Collection<string>();

        private Collection<TransportBillLineItem> _lineItems = new Collection<TransportBillLineItem>();

        private Collection<TransportBillExpenseLine> _expenseLines = new Collection<TransportBillExpenseLine>();
    }
}
