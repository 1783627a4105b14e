namespace Melvivex.Api
{
    using System;

    /// <summary>
    /// Zero is Unspecified, so an unset status is neither Pending nor Received.
    /// </summary>
    public enum PaymentReceivedStatus
    {
        Unspecified = 0,

        Pending = 1,

        Received = 2,
    }

    /// <summary>
    /// Mirrors PaymentCompanyType value for value.
    /// </summary>
    public enum PaymentReceiptCompanyType
    {
        Unspecified = 0,

        Web = 1,

        QuickBooks = 2,

        Sync = 3,
    }

    /// <summary>
    /// Sealed, so no subtype can add fields to a receipt.
    /// </summary>
    public sealed class PaymentReceiptResource : Resource
    {
        public Guid? PaymentId { get; set; }

        public Guid AddressBookId { get; set; }

        public DateTime? SentDate { get; set; }

        public DateTime? ReceivedDate { get; set; }

        public string PaymentMethod { get; set; }

        public string PaymentAccountName { get; set; }

        public string ReferenceNumber { get; set; }

        public string Comments { get; set; }

        /// <summary>
        /// Applied status is free text rather than an enum.
        /// </summary>
        public string AppliedStatus { get; set; }

        /// <summary>
        /// Non-nullable, so a missing value arrives as Unspecified.
        /// </summary>
        public PaymentReceivedStatus ReceivedStatus { get; set; }

        public PaymentReceiptCompanyType? CompanyType { get; set; }

        public bool? IsVoid { get; set; }

        /// <summary>
        /// Total amounts for payment receipt.
        /// This will be the AP Payment user's Remittance Summary data
        /// </summary>
        public RemittanceSummary PayorRemittanceSummary { get; set; }

        /// <summary>
        /// Company's name of customer.
        /// This will correspond to the AP user's AP customer
        /// </summary>
        public string PayorCompanyName { get; set; }

        /// <summary>
        /// Total amounts for payment receipt.
        /// This will be the vendor (AP user's vendor)'s Remittance Summary data
        /// </summary>
        public RemittanceSummary PayeeRemittanceSummary { get; set; }
        
        /// <summary>
        /// Contact Address of customer.
        /// This will correspond to the AP user's AP customer
        /// </summary>
        public Address PayeeAddress { get; set; }
    }
}
