/*
 * Carries one receivable invoice with customer, dates, addresses, line items and totals. BillTo
 * and ShipTo start as fresh addresses but can be replaced. LineItems is a fixed collection created
 * with each receivable and filled in place. Subtotal, SalesTaxAmount, SalesTaxPercentage and
 * TotalAmount are stored independently; nothing here computes one from the others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportReceivable : TransportEntryBase
    {
        private readonly Collection<TransportReceivableLineItem> _lineItems = new Collection<TransportReceivableLineItem>();

        /// <summary>
        /// This field can be set through BillTo, so it may hold null after an assignment; the same
        /// holds for _shipTo.
        /// </summary>
        private TransportAddress _billTo = new TransportAddress();

        private TransportAddress _shipTo = new TransportAddress();

        public string Customer { get; set; }

        public string CustomerEmailAddress { get; set; }

        public string InvoiceNumber { get; set; }

        public DateTime? InvoiceDate { get; set; }

        public string SalesOrderNumber { get; set; }

        /// <summary>
        /// Nullable, unlike BalanceDue, which reads 0 when never set.
        /// </summary>
        public decimal? Payments { get; set; }

        public decimal BalanceDue { get; set; }

        public string Class { get; set; }

        public TransportAddress BillTo
        {
            get { return this._billTo; }
            set { this._billTo = value; }
        }

        public TransportAddress ShipTo
        {
            get { return this._shipTo; }
            set { this._shipTo = value; }
        }

        public string Terms { get; set; }

        /// <summary>
        /// Non-nullable, so an unset due date reads as default(DateTime), while InvoiceDate and
        /// ShipDate stay null.
        /// </summary>
        public DateTime DueDate { get; set; }

        public string PurchaseOrderNumber { get; set; }

        public string SalesRepresentative { get; set; }

        public string AccountNumber { get; set; }

        public DateTime? ShipDate { get; set; }

        public string ShipVia { get; set; }

        public string FreightOnboard { get; set; }

        public string Job { get; set; }

        public string Other { get; set; }

        public Collection<TransportReceivableLineItem> LineItems
        {
            get { return this._lineItems; }
        }

        public decimal Subtotal { get; set; }

        public decimal SalesTaxAmount { get; set; }

        public decimal SalesTaxPercentage { get; set; }

        public decimal TotalAmount { get; set; }

        public string CustomerMessage { get; set; }

        public string Memo { get; set; }

        public string AccountingPackageBuyerKey { get; set; }

        public string TemplateName { get; set; }

        /// <summary>
        /// Null until assigned.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "This is used when creating the object.")]
        public Dictionary<string, string> CustomFields { get; set; }

        /// <summary>
        /// The only property declared in this class with HashIgnore; null when no status was given.
        /// </summary>
        [HashIgnore]
        public SyncInvoiceStatus? InvoiceStatus { get; set; }
    }
}
