/*
 * Describes a received customer payment by customer, check number, dates, amount, client reference
 * id and edit sequence, all fixed at construction except FakeCheckNumber. The shorter constructor
 * passes a null Id to the full one. When no real check number is stored, CheckNumber returns
 * FakeCheckNumber instead. Equals and GetHashCode both use only the customer's client reference
 * id, the truncated check number and the amount, so headers that differ just in Id, dates or edit
 * sequence count as the same payment.
 */
using System;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Domain.Sync
{
    public class PaymentReceiptHeader
    {
        /// <summary>
        /// Check numbers are compared only after LeftTruncateWithEllipsis to this length, so two
        /// long numbers that agree after truncation are equal.
        /// </summary>
        private const int PackageMaximumCheckLength = 20;
        private string _checkNumber;

        public PaymentReceiptHeader(Customer customer, string checkNumber, DateTime receivedDate, decimal amount, DateTime sentDate,
            string clientReferenceId, string editSequence = "") : this(null, customer, checkNumber, receivedDate, amount, sentDate, clientReferenceId, editSequence)
        {
        }

        public PaymentReceiptHeader(Guid? id, Customer customer, string checkNumber, DateTime receivedDate, decimal amount, DateTime sentDate,
            string clientReferenceId, string editSequence = "")
        {
            Id = id;
            Customer = customer;
            CheckNumber = checkNumber;
            ReceivedDate = receivedDate;
            Amount = amount;
            SentDate = sentDate;
            ClientReferenceId = clientReferenceId;
            EditSequence = editSequence;
        }

        public Guid? Id { get; private set; }

        public Customer Customer { get; private set; }

        public string CheckNumber
        {
            get
            {
                // Because FakeCheckNumber can be set after construction, setting it on a header
                // with no real check number changes its equality and hash code.
                return string.IsNullOrEmpty(_checkNumber) ? FakeCheckNumber : _checkNumber;
            }
            private set { _checkNumber = value; }
        }

        public string FakeCheckNumber { get; set; }

        public DateTime ReceivedDate { get; private set; }

        public DateTime SentDate { get; private set; }

        public decimal Amount { get; private set; }

        public string ClientReferenceId { get; private set; }

        public string EditSequence { get; private set; }

        public override bool Equals(object obj)
        {
            PaymentReceiptHeader x = obj as PaymentReceiptHeader;

            if (x == null)
                return false;

            // Two null customers, or two null reference ids, match; decimal equality makes 10.0m
            // equal 10.00m.
            return Customer?.ClientReferenceId == x.Customer?.ClientReferenceId && CheckNumber.LeftTruncateWithEllipsis(PackageMaximumCheckLength) == x.CheckNumber.LeftTruncateWithEllipsis(PackageMaximumCheckLength) && Amount == x.Amount;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Seeded multiply-add over the same three fields as Equals; unchecked lets the
                // products wrap on overflow instead of throwing.
                int hash = 17;
                hash = hash * 23 + (Customer?.ClientReferenceId?.GetHashCode() ?? 0);
                hash = hash * 23 + (CheckNumber == null ? 0 : (CheckNumber.LeftTruncateWithEllipsis(PackageMaximumCheckLength)?.GetHashCode() ?? 0));
                hash = hash * 23 + Amount.GetHashCode();
                return hash;
            }
        }
    }
}
