/*
 * Holds the header of an invoice or credit memo being synced, along with its line items. Several
 * flags are computed on each read from stored fields: tax charged, void, open balance and invoice
 * type. Two invoices count as equal when they have the same customer Id, invoice number and
 * invoice type, and the hash code is built from those same three fields. AddDetails brings in the
 * project, shipping method and line items from a second, more detailed invoice object.
 * TelemetryInformation builds a dynamic snapshot of identifiers for logging.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using Melvivex.Shadow.Client.StringResources.Properties;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Domain.Sync
{
    public class Invoice : DocumentBase, ICreditDocument, IInvoiceHeader, ITelemeterizable
    {
        public Invoice()
        {
            // Reference members start as empty objects or empty strings, so code that reads
            // Customer, the addresses or LineItems before sync data arrives does not hit null.
            Customer = new Customer();
            CustomerJob = new CustomerJob(String.Empty, String.Empty);
            IsValid = true;
            AlertMessage = String.Empty;
            ShipToAddress = new Address();
            BillToAddress = new Address();
            LineItems = new List<InvoiceLineItem>();            
        }

        public string InvoiceNumber { get; set; }

        public Customer Customer { get; set; }

        public CustomerJob CustomerJob { get; set; }

        /// <summary>
        /// Primary ship to address.
        /// </summary>
        public Address ShipToAddress { get; set; }

        /// <summary>
        /// Primary bill to address.
        /// </summary>
        public Address BillToAddress { get; set; }

        public decimal BalanceRemaining { get; set; }

        public decimal AppliedAmount { get; set; }

        public decimal TotalAmount { get; set; }

        public DateTime DueDate { get; set; }

        public string Terms { get; set; }

        public decimal TaxPercentage { get; set; }

        /// <summary>
        /// A percentage of exactly zero, or any negative value, counts as no tax charged.
        /// </summary>
        public bool HasTaxCharged
        {
            get { return TaxPercentage > 0.00m; }
        }

        public string PurchaseOrderNumber { get; set; }

        public string Memo { get; set; }

        public bool IsVoid
        {
            get
            {
                // A null memo is treated as empty, so Contains cannot throw here. The invoice is
                // void when the memo contains the void marker text anywhere within it.
                var memo = Memo ?? String.Empty;

                return memo.Contains(PublicResources.QuickBooksVoidMemo);
            }
        }

        public IEnumerable<InvoiceLineItem> LineItems { get; set; }

        public string ShippingMethod { get; set; }

        public string Project { get; set; }

        public decimal TaxAmount { get; set; }

        public decimal Subtotal { get; set; }

        /// <summary>
        /// Zero or negative balances count as closed.
        /// </summary>
        public bool HasOpenBalance { get { return BalanceRemaining > 0.00m; } }

        public ARAccount ARAccount { get; set; }

        public ITaxRate TaxRate { get; set; }

        public InvoiceType InvoiceType
        {
            get
            {
                // Only a negative total makes a credit memo. For example, -50.00 gives CreditMemo,
                // while 0.00 gives Invoice.
                return (TotalAmount < 0.00m) ? InvoiceType.CreditMemo : InvoiceType.Invoice;
            }
        }

        public override bool IsTradingPartnerExcluded
        {
            get
            {
                // An invoice with no customer is treated as not excluded.
                var result = Customer?.IsSyncExcluded ?? false;
                return result;
            }
        }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                // A new object is built on every read, so later changes to the invoice show up in
                // the next snapshot.
                dynamic telemetryInformation = new ExpandoObject();

                telemetryInformation.InvoiceNumber = InvoiceNumber;
                telemetryInformation.CustomerName = Customer?.DisplayName;
                telemetryInformation.MelvivexCustomerId = Customer?.Id;
                telemetryInformation.CustomerClientReferenceId = Customer?.ClientReferenceId;
                telemetryInformation.MelvivexDocumentId = Id;
                telemetryInformation.ItemName = "Invoice";
                telemetryInformation.DocumentClientReferenceId = ClientReferenceId;
                telemetryInformation.ARAccount = ARAccount?.TelemetryInformation;

                return telemetryInformation;
            }
        }

        /// <summary>
        /// Accepts any IInvoiceHeader, not only Invoice. If either side lacks a customer or a
        /// customer Id, the result is false, even when an invoice is compared with itself. Because
        /// InvoiceType is part of the comparison, a credit memo and an invoice with the same number
        /// for the same customer are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var invoiceHeader = obj as IInvoiceHeader;

            if (invoiceHeader == null)
            {
                return false;
            }

            if (invoiceHeader.Customer == null || Customer == null)
            {
                return false;
            }

            if (invoiceHeader.Customer.Id == null || Customer.Id == null)
            {
                return false;
            }

            if (invoiceHeader.Customer.Id == Customer.Id &&
                    invoiceHeader.InvoiceNumber == InvoiceNumber &&
                    invoiceHeader.InvoiceType == InvoiceType)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same fields Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // A missing customer or Id adds 0. Each step multiplies by 397 and XORs in the
                // next field, and unchecked lets the multiplication wrap around on overflow
                // instead of throwing.
                var hash = Customer?.Id?.GetHashCode() ?? 0;
                hash = (hash * 397) ^ (InvoiceNumber?.GetHashCode() ?? 0);
                hash = (hash * 397) ^ InvoiceType.GetHashCode();
                return hash;
            }
        }

        public void AddDetails(Invoice invoiceDetails)
        {
            // The argument is checked before any field is copied. Header fields such as totals,
            // customer and number stay unchanged.
            invoiceDetails.RequireNotNull("invoiceDetails");

            Project = invoiceDetails.Project;
            ShippingMethod = invoiceDetails.ShippingMethod;
            // This assigns the same enumerable reference, so both invoices share one line-item
            // collection.
            LineItems = invoiceDetails.LineItems;
        }

        public decimal DistributedAmount { get; set; }
    }
}
