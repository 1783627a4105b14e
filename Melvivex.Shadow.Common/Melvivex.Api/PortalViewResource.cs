/*
 * Describes one invoice row in a portal view: linked receivable and payable ids, vendor and
 * customer ids, invoice number, amounts and dates, status flags, links and a list of org nodes.
 */
namespace Melvivex.Api
{
    using System;
    using System.Collections.Generic;

    public class PortalViewResource : Resource
    {
        /// <summary>
        /// OrgNodes has a private setter, so the constructor creates the empty list that callers
        /// then fill through Add.
        /// </summary>
        public PortalViewResource()
        {
            this.OrgNodes = new List<OrgNodeResource>();
        }

        public Guid? ReceivableId { get; set; }

        public Guid? PayableId { get; set; }

        /// <summary>
        /// Pairs an amount and due date for the payable side; Payable stays null until set.
        /// </summary>
        public class PayableData
        {
            public decimal InvoiceAmount { get; set; }

            public DateTime? DueDate { get; set; }
        }

        public PayableData Payable { get; set; }

        /// <summary>
        /// A plain Guid, so an unset vendor id reads as Guid.Empty, while the customer ids are
        /// nullable.
        /// </summary>
        public Guid VendorAddressBookId { get; set; }

        public Guid? CustomerCompanyId { get; set; }

        public Guid? CustomerCompanyNodeId { get; set; }

        public string CompanyName { get; set; }

        public string PurchaseOrder { get; set; }

        public string InvoiceNumber { get; set; }

        /// <summary>
        /// InvoiceAmount and Balance are non-nullable decimals, so unset values read as zero,
        /// unlike the nullable dates.
        /// </summary>
        public decimal InvoiceAmount { get; set; }

        public DateTime? InvoiceDate { get; set; }

        public string InvoiceStatus { get; set; }

        public DateTime? ScheduledPayDate { get; set; }

        public DateTime? CloseDate { get; set; }

        public DateTime? DueDate { get; set; }

        public decimal Balance { get; set; }

        public bool HasCustomerViewed { get; set; }

        public bool IsDisputed { get; set; }

        public bool IsLinkable { get; set; }

        public bool IsCreditMemo { get; set; }

        public bool IsRecurring { get; set; }

        public bool IsRejected { get; set; }

        public bool IsSync { get; set; }

        public string UndeliveredReason { get; set; }

        public string ReceivableUrl { get; set; }

        public string PayableUrl { get; set; }

        public ICollection<OrgNodeResource> OrgNodes { get; private set; }
    }
}
