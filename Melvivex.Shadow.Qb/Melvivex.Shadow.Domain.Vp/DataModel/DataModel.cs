/*
 * Plain data-transfer types for syncing bills and invoices, submitting and describing payments,
 * listing bank accounts and address-book entries, and wrapping query or web results. Most classes
 * are property bags with no behaviour. The sync response classes record success or failure through
 * which constructor was used. QueryResponse<T> offers both a typed and an untyped view of the same
 * item list. NetworkCompany fills its Address1–Address4 fields whenever AddressLines is set.
 * Defining CODE_ANALYSIS keeps the SuppressMessage attributes below in the build, because that
 * attribute is conditional on this symbol.
 */
#define CODE_ANALYSIS

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Melvivex.Api;

namespace Melvivex.Shadow.Domain.Vp.DataModel
{
	/// <summary>
	/// One remittance line against an invoice, linked by nullable ids to a payable or a receivable.
	/// Each amount is set on its own, and nothing here derives AmountApplied or OpenBalance from
	/// the other amounts.
	/// </summary>
	public class RemittanceItem
	{
	    public string InvoiceNumber { get; set; }
		public decimal InvoiceAmount { get; set; }
		public DateTime? InvoiceDate { get; set; }
		public decimal AmountPaid { get; set; }
		public decimal Discount { get; set; }
		public decimal Adjustment { get; set; }
		public decimal AmountApplied { get; set; }

		public Guid? Id { get; set; }

		public Guid? PayableId { get; set; }

		public Guid? ReceivableId { get; set; }

        public decimal OpenBalance { get; set; }

        public decimal PreviousBalance { get; set; }

        public DateTime? DueDate { get; set; }
	}

	/// <summary>
	/// InvoiceStatus is a free string here, while SyncInvoiceRequest uses the OutboundInvoiceStatus
	/// enum. DueDate is required, but InvoiceDate may be null.
	/// </summary>
	public class SyncBillRequest
	{
		public Guid AddressBookId { get; set; }

		public decimal Balance { get; set; }

		public DateTime DueDate { get; set; }

		public string EmailAddress { get; set; }

		public DateTime? InvoiceDate { get; set; }

		public string InvoiceNumber { get; set; }

		public string InvoiceStatus { get; set; }

		public string Notes { get; set; }

		public string PurchaseOrderNumber { get; set; }

		public string Terms { get; set; }

		public decimal TotalAmount { get; set; }
	}

	/// <summary>
	/// The constructor used decides the state. On success the list is empty and ErrorResponse is
	/// null. On failure the list stays null, so check Succeeded before reading SyncBillResponses.
	/// </summary>
	public class SyncBillsResponse
	{
		public IList<SyncBillResponse> SyncBillResponses { get; private set; }

		
		/// <summary>
		/// The list setter is private, so callers add results to this list instead of replacing it.
		/// </summary>
		public SyncBillsResponse()
		{
			Succeeded = true;
			SyncBillResponses = new List<SyncBillResponse>();
		}

		/// <summary>
		/// SyncBillResponses is deliberately not created here and remains null.
		/// </summary>
		public SyncBillsResponse(ErrorResponse errorResponse)
		{
			Succeeded = false;
			ErrorResponse = errorResponse;
		}

		public ErrorResponse ErrorResponse { get; private set; }

		public bool Succeeded { get; private set; }
	}

	/// <summary>
	/// All values are fixed at construction, because the setters are private.
	/// </summary>
	public class SyncBillResponse
	{
		public SyncBillResponse(Guid addressBookId, Guid id, string invoiceNumber)
		{
			AddressBookId = addressBookId;
			Id = id;
			InvoiceNumber = invoiceNumber;
		}

		public Guid AddressBookId { get; private set; }

		public Guid Id { get; private set; }

		public string InvoiceNumber { get; private set; }
	}

	public class SyncInvoiceRequest
	{
		public Guid AddressBookId { get; set; }

		public decimal Balance { get; set; }

		public SyncInvoiceAddressRequest BillToAddress { get; set; }

		public DateTime DueDate { get; set; }

		public string EmailAddress { get; set; }

		public DateTime? InvoiceDate { get; set; }

		public string InvoiceNumber { get; set; }

		public OutboundInvoiceStatus? InvoiceStatus { get; set; }

		public string Notes { get; set; }

		public string Project { get; set; }

		public string PurchaseOrderNumber { get; set; }

		public string ShippingMethod { get; set; }

		public SyncInvoiceAddressRequest ShipToAddress { get; set; }

		/// <summary>
		/// This attribute survives compilation only because CODE_ANALYSIS is defined at the top of
		/// the file.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "SubTotal")]
		public decimal? SubTotal { get; set; }

		public decimal? TaxAmount { get; set; }

		public decimal? TaxPercentage { get; set; }

		public string Terms { get; set; }

		public decimal TotalAmount { get; set; }

		/// <summary>
		/// Not initialised, so it is null until a caller assigns a list.
		/// </summary>
		public IList<SyncInvoiceLineItemRequest> LineItems { get; set; }
	}

	public class SyncInvoiceLineItemRequest
	{
		public string Description { get; set; }

		public bool IsTaxable { get; set; }

		public string LineNumber { get; set; }

		public decimal Quantity { get; set; }

		public uint? SortOrder { get; set; }

		public string Type { get; set; }

		public decimal UnitPrice { get; set; }

		public string Project { get; set; }

		public string PurchaseOrderNumber { get; set; }

		public string PurchaseOrderLineNumber { get; set; }

		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "SubTotal")]
		public decimal? SubTotal { get; set; }

		public decimal? TaxAmount { get; set; }

		public decimal TotalAmount { get; set; }

		public string VendorItemNumber { get; set; }
	}

	public class SyncInvoiceAddressRequest
	{
		public string ContactName { get; set; }

		public string PhoneNumber { get; set; }

		public string Line1 { get; set; }

		public string Line2 { get; set; }

		public string Line3 { get; set; }

		public string Line4 { get; set; }

		public string City { get; set; }

		public string StateProvince { get; set; }

		public string PostalCode { get; set; }

		public string Country { get; set; }
	}

	/// <summary>
	/// Same success and failure pattern as SyncBillsResponse: on failure, SyncInvoiceResponses is
	/// null.
	/// </summary>
	public class SyncInvoicesResponse
	{
		public IList<SyncInvoiceResponse> SyncInvoiceResponses { get; private set; }


		public SyncInvoicesResponse()
		{
			Succeeded = true;
			SyncInvoiceResponses = new List<SyncInvoiceResponse>();
		}

		public SyncInvoicesResponse(ErrorResponse errorResponse)
		{
			Succeeded = false;
			ErrorResponse = errorResponse;
		}

		public ErrorResponse ErrorResponse { get; private set; }

		public bool Succeeded { get; private set; }
	}

	public class SyncInvoiceResponse
	{
		public SyncInvoiceResponse(Guid id, string invoiceNumber)
		{
			Id = id;
			InvoiceNumber = invoiceNumber;
		}

		public Guid Id { get; private set; }

		public string InvoiceNumber { get; private set; }
	}

	/// <summary>
	/// Explicit interface members route the non-generic IQueryResponse properties to the typed
	/// Items and TotalCount, so both views read and write the same values.
	/// </summary>
	public class QueryResponse<T> : IQueryResponse
	{
		/// <summary>
		/// Backing field for AdditionalData, created lazily on first read.
		/// </summary>
		private Dictionary<string, string> _additionalData;

	    public IEnumerable<T> Items { get; set; }

        public long TotalCount { get; set; }

		IEnumerable IQueryResponse.Items
		{
			get
			{
				return Items;
			}
			set
			{
				// Assigning a sequence that is not an IEnumerable<T> throws InvalidCastException,
				// while null passes through as null.
				Items = (IEnumerable<T>) value;
			}
		}

		long IQueryResponse.TotalCount
		{
			get
			{
				return TotalCount;
			}
			set
			{
				TotalCount = value;
			}
		}

		public Dictionary<string, string> AdditionalData
		{
			// The getter never returns null. Assigning null resets the field, so the next read
			// creates a fresh empty dictionary.
			get { return _additionalData ?? (_additionalData = new Dictionary<string, string>()); }
			set { _additionalData = value; }
		}
	}

	/// <summary>
	/// The string PaymentMethod property satisfies IHasPaymentMethod.
	/// </summary>
	public class PaymentData : IHasPaymentMethod
	{
		public Guid Id { get; set; }

		public Guid SettlementId { get; set; }

		public string CheckNumber { get; set; }

		public string PaymentMethod { get; set; }

		public DateTime? SubmitDate { get; set; }

		public string Status { get; set; }

		public DateTime? SentDate { get; set; }

		public string Vendor { get; set; }

		public decimal Amount { get; set; }

		public decimal Unapplied { get; set; }

		public decimal Savings { get; set; }

		public decimal SavingsPercent { get; set; }

		public decimal Fees { get; set; }

		public string Account { get; set; }

		public string SubmittedBy { get; set; }

		public int? Approvals { get; set; }

		public int? RequiredApprovals { get; set; }

		public IEnumerable<Approver> Approvers { get; set; }

		public DateTime? ScheduledDate { get; set; }

		public string ScheduledBy { get; set; }

		public string ClientReferenceId { get; set; }
	 
		public Guid VendorId { get; set; }

		public Guid AccountId { get; set; }

		public class Approver
		{
			public string Name { get; set; }

			public DateTime Date { get; set; }
		}
	}

	/// <summary>
	/// Adds no members; it exists only to give ErrorResponse a distinct type.
	/// </summary>
	public class PaymentsExceptionResponse : ErrorResponse
	{
	}

	public class PaymentsResponseModel
	{
		public ICollection<PostPaymentResponseResource> SubmittedPayments { get; set; }

		/// <summary>
		/// Starts with an empty collection, but the setter is public, so a caller may replace it,
		/// even with null.
		/// </summary>
		public PaymentsResponseModel()
		{
			SubmittedPayments = new Collection<PostPaymentResponseResource>();
		}
	}

	public class PaymentSentModel
	{
		public Guid PaymentId { get; set; }
        
		public string ClientReferenceId { get; set; }
        
		public string Status { get; set; }

		public string ReferenceNumber {get; set; }

		/// <summary>
		/// The type here is the PaymentMethod class declared below, not the string used by
		/// PaymentData and MelvivexPaymentDetails.
		/// </summary>
		public PaymentMethod PaymentMethod { get; set; }
	}

	/// <summary>
	/// Shares its name with the string PaymentMethod properties of other classes. Only
	/// PaymentSentModel uses this class type.
	/// </summary>
	public class PaymentMethod
	{
		public string Type { get; set; }

		public decimal FeeAmount { get; set; }

		public int BusinessDaysToDelivery { get; set; }
	}

	public class MelvivexPaymentDetails
	{
		public Guid Id { get; set; }

		public Guid PaymentId { get; set; }

		public string ReferenceNumber { get; set; }

		public string PaymentMethod { get; set; }

		public string Status { get; set; }

		public string Account { get; set; }

		public string PayeeName { get; set; }

		public decimal Adjustments { get; set; }

		public decimal TotalApplied { get; set; }

		public DateTime? SentDate { get; set; }

		public decimal AmountPaid { get; set; }
		
		public decimal Discounts { get; set; }

		public decimal Unapplied { get; set; }

		public bool IsVoid { get; set; }

		public bool ShowUnappliedPaymentsInOverview { get; set; }

		public bool IsSync { get; set; }

		public DateTime? ScheduledDate { get; set; }

		public DateTime? CheckMailDate { get; set; }	

		public PaymentDestinationAddress PayeeAddress { get; set; }

		public bool HasApprovedPayment { get; set; }
		
		public string PayorName { get; set; }

		public int? NumberApprovals { get; set; }
		
		public int? NumberRequiredApprovals { get; set; }

		public string Memo { get; set; }
	}

	public class PaymentDestinationAddress
	{
		public string Line1 { get; set; }

		public string Line2 { get; set; }

		public string Line3 { get; set; }

		public string Line4 { get; set; }

		public string City { get; set; }

		public string State { get; set; }

		public string PostalCode { get; set; }
	}
    
	public class ReceivablesBatchVoidResource
	{
		public ICollection<Guid> Ids { get; set; }

		public string Justification { get; set; }

		/// <summary>
		/// Stores the caller's collection reference as given. Justification is set separately after
		/// construction.
		/// </summary>
		public ReceivablesBatchVoidResource(ICollection<Guid> ids)
		{
			Ids = ids;
		}
	}

	public class BankAccountLinkPayload
	{
		public Guid MelvivexId { get; set; }

		public string ClientReferenceId { get; set; }
	}

	public class PaymentAccountData
	{
		public Guid Id { get; set; }

		public bool IsLinked { get; set; }

		public string Name { get; set; }

		public string BankName { get; set; }

		public bool RequiresUserActionToEnableIcl { get; set; }

		public string AccountSuffix { get; set; }

		public string AccountType { get; set; }

		public string ClientReferenceId { get; set; }

		public bool HasAcceptedTermsAndConditions { get; set; }

		public bool IsActive { get; set; }

		/// <summary>
		/// Retained because CODE_ANALYSIS is defined above.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vdc")]
		public bool IsEnabledForVdc { get; set; }

		public bool IsDefaultForPayment { get; set; }

		public bool IsDefaultForReceipt { get; set; }

		public bool IsDefaultForFees { get; set; }

		public bool IsPendingVerification { get; set; }

		public bool IsVerified { get; set; }

		public DateTime? VerifiedDate { get; set; }

		public bool HasVerificationExpired { get; set; }

		public bool IsLocked { get; set; }

		public bool IsEnabledForIcl { get; set; }

		public DateTime CreatedDate { get; set; }

		public byte OptimizationStatus { get; set; }

		public byte OptimizationAttempts { get; set; }

		public bool FailedAbaRoutingVerification { get; set; }

		public bool IsPendingAbaRoutingVerification { get; set; }

		public int NumberRequiredSignatures { get; set; }

		public bool IsReceiveOnly { get; set; }
	}

	public class PaymentInvoiceReferenceModel
	{
		public Guid Id { get; set; }

		public string InvoiceNumber { get; set; }

		public decimal AmountApplied { get; set; }

		/// <summary>
		/// Not nullable, unlike InvoiceDate on RemittanceItem and the sync requests.
		/// </summary>
		public DateTime InvoiceDate { get; set; }

		public decimal? GrossAmount { get; set; }

		public decimal? Discount { get; set; }


		public string ClientReferenceId { get; set; }

		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vpx")]
		public bool IsVpx { get; set; }
	}

	public class MailingAddressModel
	{
		public string Address1 { get; set; }

		public string Address2 { get; set; }

		public string Address3 { get; set; }

		public string Address4 { get; set; }

		public string City { get; set; }

		public string State { get; set; }

		public string PostalCode { get; set; }

		public string Country { get; set; }
	}

	public class NetworkCompany
	{
		public Guid? Id { get; set; }

		public string Name { get; set; }

		public AddressBookRelationship Relationship { get; set; }

		public string Address1 { get; set; }

		public string Address2 { get; set; }

		public string Address3 { get; set; }

		public string Address4 { get; set; }

		private string _addressLines;

		/// <summary>
		/// Setting this overwrites all four address fields. SplitAddressLines returns a one-element
		/// list, so Address1 receives the whole string and Address2–Address4 become null. For
		/// example, "1 Main St" gives Address1 = "1 Main St" and the others null.
		/// </summary>
		public string AddressLines
		{
			get { return _addressLines; }
			set
			{
				_addressLines = value;
				var addressLines = SplitAddressLines(_addressLines);
				// The null-coalesce keeps Address1 non-null after the setter. Setting AddressLines
				// to null yields a list holding null, so Address1 becomes an empty string.
				Address1 = GetAddressLine(addressLines, 0) ?? string.Empty;
				Address2 = GetAddressLine(addressLines, 1);
				Address3 = GetAddressLine(addressLines, 2);
				Address4 = GetAddressLine(addressLines, 3);
			}
		}

		public string City { get; set; }

		public string State { get; set; }

		public string Country { get; set; }

		public string PostalCode { get; set; }

		public string Phone { get; set; }

		/// <summary>
		/// Wraps the input, unchanged, in a one-element array, so Count is always 1, even for null
		/// or empty input.
		/// </summary>
		public static IList<string> SplitAddressLines(string addressLines)
		{
			return new[] {addressLines};
		}

		/// <summary>
		/// Returns null for any index at or past the end. With the one-element list from
		/// SplitAddressLines, indexes 1 to 3 all give null.
		/// </summary>
		private static string GetAddressLine(IList<string> splitAddressLines, int index)
		{
			if (splitAddressLines.Count <= index)
			{
				return null;
			}
			return splitAddressLines[index];
		}
	}

	public class NetworkContact
	{
		public string FirstName { get; set; }

		public string LastName { get; set; }

		public string Email { get; set; }
	}

	public class NetworkAddressBook
	{
		/// <summary>
		/// Creates empty Company and Contact objects, so nested property access on a new instance
		/// does not hit null.
		/// </summary>
		public NetworkAddressBook()
		{
			Company = new NetworkCompany();
			Contact = new NetworkContact();
		}

		public Guid AddressBookId { get; set; }

		public NetworkCompany Company { get; set; }

		public NetworkContact Contact { get; set; }

		public AddressBookConnectionStatus Status { get; set; }

		public string ClientReferenceId { get; set; }
	}

	/// <summary>
	/// Implements every IPaymentModel member. It adds the mailing address, an address-book snapshot
	/// and a flag for updating that address book.
	/// </summary>
	public class PaymentRequestModel : IPaymentModel
	{
		public Guid? PaymentId { get; set; }

		public Guid AddressBookId { get; set; }

		public Guid? PaymentAccountId { get; set; }

		public decimal Amount { get; set; }

		public DateTime PaymentDate { get; set; }

		public PaymentMethodTypeDto? PaymentMethodType { get; set; }

		public string Memo { get; set; }

		public MailingAddressModel MailingAddress { get; set; }

		public ICollection<PaymentInvoiceReferenceModel> InvoiceRemittances { get; set; }

		public NetworkAddressBook AddressBook { get; set; }

		public bool ShouldUpdateAddressBook { get; set; }

		public string ClientReferenceId { get; set; }
	}

	public class ValidatePaymentRequestModel
	{
		public bool Valid { get; set; }

		public decimal? Amount { get; set; }

		public decimal? Limit { get; set; }
	}

	public class MelvivexAccountsResponse
	{
		public IList<PaymentAccountData> Accounts { get; set; }

		public Guid? DefaultForPaymentAccount { get; set; }

		public Guid? DefaultForReceiptAccount { get; set; }

		public Guid? DefaultForFeesAccount { get; set; }

		/// <summary>
		/// A string, unlike the three Guid default-account fields above.
		/// </summary>
		public string DefaultSyncFeesAccount { get; set; }

		public bool InactiveAccountsExist { get; set; }

		public bool IsMaxPendingAccounts { get; set; }

		public bool IsMaxLockedAccounts { get; set; }

		public int GlobalSignatureCount { get; set; }

		public bool IsWebOnly { get; set; }
	}

	/// <summary>
	/// Success and Response are independent, so nothing prevents Response from being set when
	/// Success is false.
	/// </summary>
	public class MelvivexWebResponse<T>
	{
		public bool Success { get; set; }

		public T Response { get; set; }
	}

	public class VpResponseInfo
	{
		public string StatusCode { get; set; }

		public string StatusDescription { get; set; }
	}

	/// <summary>
	/// Passes the status info to the VpResponse base constructor and adds an Item that is read-only
	/// after construction.
	/// </summary>
	public class VpResponse<T> : VpResponse
	{
		public VpResponse(VpResponseInfo info, T item)
			: base(info)
		{
			Item = item;
		}

		public T Item { get; private set; }
	}

	/// <summary>
	/// Adds no members, and is visible only inside this assembly.
	/// </summary>
	internal class WebResponseInfo : VpResponseInfo
	{
	}
	/// <summary>
	/// Same shape as NetworkContact, but a separate type with no conversion between the two.
	/// </summary>
	public class Contact
	{
		public string FirstName { get; set; }

		public string LastName { get; set; }

		public string Email { get; set; }
	}

	public class Address
	{
		public string Line1 { get; set; }

		public string City { get; set; }

		public string StateProvince { get; set; }

		public string PostalCode { get; set; }

		public string Line2 { get; set; }

		public string Line3 { get; set; }

		public string Line4 { get; set; }
	}

	public class Relationships
	{
		public Vendor Vendor { get; set; }

		public MelvivexCustomer Customer { get; set; }
	}

	/// <summary>
	/// Id is a string here, not a Guid as on most other models.
	/// </summary>
	public class Item
	{
		public string Id { get; set; }

		public string Status { get; set; }

		public Relationships Relationships { get; set; }
	}

	/// <summary>
	/// TotalCount is an int here, while QueryResponse&lt;T&gt; uses long. Items is not initialised
	/// and stays null until assigned.
	/// </summary>
	public class ListResponse
	{
		public int TotalCount { get; set; }

		public int Page { get; set; }

		public int PageSize { get; set; }

		public List<Item> Items { get; set; }
	}

}
