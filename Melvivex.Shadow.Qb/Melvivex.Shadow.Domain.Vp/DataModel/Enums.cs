/*
 * Enums and string constants that the data model and services use for payment methods, invoice
 * statuses, document types and address-book state. Most members carry explicit numbers, and some
 * sets have gaps or spaced values, so casting an arbitrary integer can produce an undefined
 * member. InvoiceDisplayStatus and InboundInvoiceStatus share names but not all numbers.
 */
#define CODE_ANALYSIS

using System.Diagnostics.CodeAnalysis;

namespace Melvivex.Shadow.Domain.Vp.DataModel
{
    public enum PaymentMethodTypeDto
    {
        Unknown = 0,
        MelvivexPaperCheck = 1,
        OutOfBandCheck = 2,
        MelvivexDigitalCheck = 3,
        OutOfBandAch = 4,
        OutOfBandWire = 5,
        OutOfBandCreditCard = 6,
        OutOfBandOther = 7,
		/// <summary>
		/// Kept in the build by the CODE_ANALYSIS symbol above.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eft")]
		OutOfBandEft = 8,
		CreditCardStripe = 9,
        MelvivexAch = 10
    }
    /// <summary>
    /// CA1027 is suppressed because these are single states, not combinable flags. Note that 13 is
    /// skipped.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum InvoiceDisplayStatus
    {
        None = 0,
        Draft = 1,
        New = 2,
        Sent = 3,
        InReview = 4,
        Approved = 5,
        Disputed = 6,
        PartiallyPaid = 7,
        Closed = 8,
        Pending = 9,
        Void = 10,
        Rejected = 11,
        Scheduled = 12,
        Mapped = 14,
        Undelivered = 15
    }

    public enum InvoiceUndeliveredReason
    {
        Unknown = 0,
        EmailAddressNotProvided = 1,
        ReceiptNotAccepted = 2,
        SendActionRequired = 3,
        PendingSystemProcessing = 4
    }

	/// <summary>
	/// String constants rather than an enum, matching the string Status properties on the payment
	/// models.
	/// </summary>
	public static class PaymentSentStatus
	{
		public const string None = "None";

		public const string Staged = "Staged";

		public const string PendingApproval = "PendingApproval";

		public const string Closed = "Closed";

		public const string Scheduled = "Scheduled";
	}

    public enum PaymentsStatusFilter
    {
        All = 0,
        Unapplied = 1,
        Pending = 2,
        OnHold = 3,
        Sent = 4,
        Void = 5,
        Scheduled = 6,
        AllButPending = 7
    }

    /// <summary>
    /// Selects the kind of open invoices GetOpenInvoices returns.
    /// </summary>
    public enum InvoiceDocumentType
    {
        Receivables = 0,
        Receivable = 1,
        Payables = 2,
        Payable = 3,
        Open = 4
    }

    /// <summary>
    /// Values are spaced apart. Unspecified (0) is the default, and SyncInvoiceRequest holds this
    /// enum as nullable.
    /// </summary>
    public enum OutboundInvoiceStatus
    {
        Unspecified = 0,
        Draft = 100,
        UnPublished = 200,
        InReview = 500,
        Finalized = 600,
        Closed = 1100,
        Void = 1400
    }

	/// <summary>
	/// Names 0–12 match InvoiceDisplayStatus, but later numbers differ. Casting
	/// InvoiceDisplayStatus.Mapped (14) by number gives PaymentSent here, so convert by name.
	/// </summary>
	public enum InboundInvoiceStatus
	{
		None = 0,
		Draft = 1,
		New = 2,
		Sent = 3,
		InReview = 4,
		Approved = 5,
		Disputed = 6,
		PartiallyPaid = 7,
		Closed = 8,
		Pending = 9,
		Void = 10,
		Rejected = 11,
		Scheduled = 12,
		PaymentScheduled = 13,
		PaymentSent = 14,
		Mapped = 15,
		Undelivered = 16,
		Blocked = 17,
		Linked = 18,
		Synced = 19,
		InConflict = 20
	}

	public enum AddressBookConnectionStatus
	{
		None,
		NotConnected,
		InvitationPending,
		ConnectionPending,
		Connected
	}

	/// <summary>
	/// Supplier is an alias with the same value as Vendor (2). Enum.ToString on that value may
	/// return either name.
	/// </summary>
	public enum AddressBookRelationship
	{
		None,
		Customer,
		Vendor,
		// Other names the modules read the values under.
		Supplier = Vendor,
	}
}
