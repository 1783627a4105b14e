/*
 * Data shapes for payments: a payment request with its remittance lines, the result returned for
 * each payment, a void request, and the payables and receivables payment models that share
 * IPaymentModel. A result echoes ClientReferenceId, so it can be matched to the request that
 * produced it. None of the classes check that amounts agree.
 */
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Vp.DataModel
{
    /// <summary>
    /// A payment sent from the accounting package for Melvivex to make.
    /// </summary>
    public class PostPaymentResource
    {
        /// <summary>
        /// Set by the caller and echoed back in PostPaymentResponseResource.ClientReferenceId,
        /// which is how a result is tied to its request.
        /// </summary>
        public string ClientReferenceId { get; set; }
        /// <summary>
        /// Nullable here, unlike AddressBookId in the payment models below, so a request may leave
        /// it out.
        /// </summary>
        public Guid? AddressBookId { get; set; }
        public Guid? PaymentAccountId { get; set; }
        public string ReferenceNumber { get; set; }
        public DateTime PaymentDate { get; set; }
        public string PayToTheOrderOf { get; set; }
        public PostPaymentResourceAddress Address { get; set; }
        /// <summary>
        /// Nothing checks this total against the sum of the Remittance lines' PaidAmount.
        /// </summary>
        public decimal Amount { get; set; }
        public string Memo { get; set; }
        public string EmailAddress { get; set; }
        /// <summary>
        /// One line for each bill or invoice paid, each with its own paid, gross and discount
        /// amounts.
        /// </summary>
        public PostPaymentResourceRemittance[] Remittance { get; set; }
    }

    public class PostPaymentResourceAddress
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Line4 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
    }

    public class PostPaymentResourceRemittance
    {
        /// <summary>
        /// Nullable, so a line may name its bill only through InvoiceNumber and InvoiceDate.
        /// </summary>
        public Guid? BillId { get; set; }
        public string InvoiceNumber { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        public string Memo { get; set; }
    }

    /// <summary>
    /// The result for one sent payment; Status holds one of the PaymentSentStatus texts.
    /// </summary>
    public class PostPaymentResponseResource
    {
        public Guid Id { get; set; }
        /// <summary>
        /// PaymentVoidResource names the payment it voids by a SettlementId of this same kind.
        /// </summary>
        public Guid SettlementId { get; set; }
        public string ClientReferenceId { get; set; }
        public string ReferenceNumber { get; set; }
        /// <summary>
        /// This field is not nullable, while both payment models below allow the method type to be
        /// missing.
        /// </summary>
        public PaymentMethodTypeDto PaymentMethodType { get; set; }
        public string Status { get; set; }
    }

    public class PaymentVoidResource
    {
        public Guid SettlementId { get; set; }
        public string Comments { get; set; }
    }

    /// <summary>
    /// A bill payment made in the accounting package, sent as payment history.
    /// </summary>
    public class PayablesPaymentModel : IPaymentModel
    {
        /// <summary>
        /// Nullable, so a model can be sent before any payment id exists for it.
        /// </summary>
        public Guid? PaymentId { get; set; }
        public Guid AddressBookId { get; set; }
        public Guid? PaymentAccountId { get; set; }
        public decimal Amount { get; set; }
        public DateTime PaymentDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public PaymentMethodTypeDto? PaymentMethodType { get; set; }
        public string ReferenceNumber { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// Unlike the other fields, this one is a display choice rather than payment data.
        /// </summary>
        public bool ShowInUnappliedPayments { get; set; }
        /// <summary>
        /// Holds PaymentInvoiceReferenceModel items. PaymentReceiptInvoiceReferenceModel adds no
        /// members, so it fits here wherever the base type does.
        /// </summary>
        public ICollection<PaymentInvoiceReferenceModel> InvoiceRemittances { get; set; }
    }

    /// <summary>
    /// A payment received in the accounting package, sent as a payment receipt.
    /// </summary>
    public class ReceivablesPaymentModel : IPaymentModel
    {
        /// <summary>
        /// Same members as PayablesPaymentModel. Only the class tells a receipt apart from a bill
        /// payment.
        /// </summary>
        public Guid? PaymentId { get; set; }
        public Guid AddressBookId { get; set; }
        public Guid? PaymentAccountId { get; set; }
        public decimal Amount { get; set; }
        public DateTime PaymentDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public PaymentMethodTypeDto? PaymentMethodType { get; set; }
        public string ReferenceNumber { get; set; }
        public string Memo { get; set; }
        public bool ShowInUnappliedPayments { get; set; }
        public ICollection<PaymentInvoiceReferenceModel> InvoiceRemittances { get; set; }
    }

    /// <summary>
    /// An invoice a payment receipt applies to.
    /// </summary>
    public class PaymentReceiptInvoiceReferenceModel : PaymentInvoiceReferenceModel
    {
    }

    public class ReceivablesPaymentResponse
    {
        /// <summary>
        /// Pairs the payment model that was sent with IsSuccess and StatusMessage, so the caller
        /// checks each payment's outcome from these fields.
        /// </summary>
        public ReceivablesPaymentModel ReceivablesPayment { get; set; }
        public bool IsSuccess { get; set; }
        public string StatusMessage { get; set; }
    }
}
