/*
 * Vendor payment entry holding the payee, amount, method, status and the bills it pays. It can be
 * built empty, from a sequence of remittance items, or from a TransportPaymentCommand through
 * FromPaymentCommand. The nested enums give the originator, payment type, method and status. Their
 * members start at 0, so an unset property holds the first member of its enum.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DORSANO.Sync.Contracts
{
    public class TransportVendorPayment : TransportEntryBase
    {
        public TransportVendorPayment()
        {
            // Empty but never null, so callers can Add directly.
            this.RemittanceItems = new Collection<TransportPayableRemittanceItem>();
        }

        /// <summary>
        /// ToList copies the sequence into a new list, so later changes to the source list do not
        /// reach RemittanceItems, but the item objects themselves are shared. A null sequence
        /// throws ArgumentNullException.
        /// </summary>
        public TransportVendorPayment(IEnumerable<TransportPayableRemittanceItem> remittanceItems)
        {
            this.RemittanceItems = new Collection<TransportPayableRemittanceItem>(remittanceItems.ToList());
        }

        /// <summary>
        /// Copies only the fields set below and marks the payment as originated by a payment
        /// command. CurrencyCode, PaymentMethodType, Status and the bank and address details stay
        /// at their defaults. The check number becomes ReferenceNumber, and the seller key becomes
        /// the vendor key.
        /// </summary>
        public static TransportVendorPayment FromPaymentCommand(DateTime sentDate,
            TransportPaymentCommand paymentCommand)
        {
            if (paymentCommand == null)
            {
                throw new ArgumentNullException("paymentCommand");
            }

            // SentDate comes from the caller, not from the command's CheckDate. PaymentType is not
            // set, so it stays MelvivexDigitalCheck even when ForcePaperCheck is true.
            return new TransportVendorPayment(paymentCommand.RemittanceItems)
            {
                AccountingPackageId = paymentCommand.AccountingPackageId,
                AccountingPackageVendorKey = paymentCommand.AccountingPackageSellerKey,
                PaymentOriginator = VendorPaymentPaymentOriginator.PaymentCommand,
                VendorCompanyName = paymentCommand.VendorCompanyName,
                PayToTheOrderOf = paymentCommand.PayToTheOrderOf,
                SentDate = sentDate,
                ReferenceNumber = paymentCommand.CheckNumber,
                MemoLine1 = paymentCommand.MemoLine1,
                MemoLine2 = paymentCommand.MemoLine2,
                Amount = paymentCommand.Amount
            };
        }

        [HashIgnore]
        public Guid? MelvivexVendorId { get; set; }

        [HashIgnore]
        public string AccountName { get; set; }

        [HashIgnore]
        public string AccountingPackageAccountKey { get; set; }

        [HashIgnore]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// Reads Melvivex, its first member, unless set; within this class only FromPaymentCommand
        /// sets it.
        /// </summary>
        [HashIgnore]
        public VendorPaymentPaymentOriginator PaymentOriginator { get; set; }

        [HashIgnore]
        public VendorPaymentPaymentType PaymentType { get; set; }

        /// <summary>
        /// The only enum property here without HashIgnore.
        /// </summary>
        public VendorPaymentPaymentMethodType PaymentMethodType { get; set; }

        [HashIgnore]
        public VendorPaymentStatus Status { get; set; }

        [HashIgnore]
        public string AccountingPackageVendorKey { get; set; }

        [HashIgnore]
        public string VendorCompanyName { get; set; }

        public string PayToTheOrderOf { get; set; }

        public DateTime? SentDate { get; set; }

        public string ReferenceNumber { get; set; }

        public string PaymentMethodName { get; set; }

        public string MemoLine1 { get; set; }

        public string MemoLine2 { get; set; }

        public decimal Amount { get; set; }

        public bool IsVoid { get; set; }

        /// <summary>
        /// The private setter means only the constructors replace this list.
        /// </summary>
        public Collection<TransportPayableRemittanceItem> RemittanceItems { get; private set; }

        /// <summary>
        /// Unknown is the first member, so an unset PaymentMethodType reads Unknown;
        /// FromPaymentCommand leaves it there.
        /// </summary>
        public enum VendorPaymentPaymentMethodType
        {
            Unknown,
            MelvivexDigitalCheck,
            MelvivexPaperCheck,
            Melvivex,
            Ach,
            Check,
            Wire,
            CreditCard,
            Other
        }

        public enum VendorPaymentPaymentOriginator
        {
            Melvivex,
            PaymentCommand,
            Other
        }

        public enum VendorPaymentPaymentType
        {
            MelvivexDigitalCheck,
            MelvivexPaperCheck,
            Other
        }

        /// <summary>
        /// Pending is the first member, so a payment whose status was never set reads Pending.
        /// </summary>
        public enum VendorPaymentStatus
        {
            Pending,
            Processed,
            Rejected,
            NotApplicable
        }
    }
}
