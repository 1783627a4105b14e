/*
 * Holds one vendor payment as a sync document, with its vendor, bank or credit card account,
 * remittances, amount, check data, status and the transaction id and edit sequence kept with it.
 * Read-only properties derive everything else from the stored values: the Status enum decides
 * whether the payment counts as sent, voided, pending approval or failed, and the free-text
 * PaymentMethod string is mapped to a credit card or check type. A telemetry property builds a
 * flat dynamic snapshot of key fields for logging, and trading-partner exclusion is taken from the
 * vendor.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Newtonsoft.Json;
using RalveVio.Core;

namespace Melvivex.Shadow.Domain.Sync
{
    public class Payment : DocumentBase, IDisplayResult, ITelemeterizable
    {
        public Guid SettlementId { get; set; }
        public Vendor Vendor { get; set; }
        public string CheckNumber { get; set; }
        public BankAccount BankAccount { get; set; }
        public IEnumerable<Remittance> Remittances { get; set; }
        public decimal Amount { get; set; }
        public string PaymentMethod { get; set; }
        public Address PayeeAddress { get; set; }
        public string Memo { get; set; }
        public string ExceptionMessage { get; set; }
        public DateTime CheckDate { get; set; }
        public string PaymentTransactionId { get; set; }
        public string PaymentEditSequence { get; set; }
        public PaymentType PaymentType { get; set; }
        public bool IsPrinted { get; set; }
        public bool IsVoid { get; set; }
        public PaymentStatusEnum Status { get; set; }
        public bool? QuickBooksUpdateFailed { get; set; }
        public GlAccount GlAccount { get; set; }

        public ExpandoObject TelemetryInformation
        {
            get
            {
                // A new ExpandoObject is built on each read; the vendor fields become null when
                // Vendor is null.
                dynamic dynamic = new ExpandoObject();

                dynamic.CheckNumber = CheckNumber;
                dynamic.MelvivexDocumentId = Id;
                dynamic.DocumentClientReferenceId = ClientReferenceId;
                dynamic.ItemName = "Payment";
                dynamic.VendorName = Vendor?.DisplayName;
                dynamic.MelvivexVendorId = Vendor?.Id;
                dynamic.VendorClientReferenceId = Vendor?.ClientReferenceId;
                dynamic.Amount = Amount;
                dynamic.Status = Status.ToString();
                dynamic.PaymentType = PaymentType.ToString();
                // Null remittances are skipped, and if Remittances itself is null this member is
                // null; the Select is lazy, so remittance telemetry is read only when the sequence
                // is enumerated.
                dynamic.Remittance = Remittances?.Where(x => x != null).Select(x => x.TelemetryInformation);

                dynamic.IsVoid = IsVoid;

                ExpandoObject x = dynamic;

                return x;
            }
        }

        public bool Sent
        {
            get { return Status == PaymentStatusEnum.Closed; }
        }

        public bool Voided
        {
            get { return Status == PaymentStatusEnum.Void; }
        }

        public bool Successful
        {
            // True for Closed or Void, which are the two statuses that end a payment.
            get { return Sent || Voided; }
        }

        public bool Failed
        {
            // Every status other than PendingApproval, Closed and Void counts as failed, including
            // any enum value added later.
            get { return (!PendingApproval && !Sent && !Voided); }
        }

        public string SendErrorMessage { get; set; }

        public bool PendingApproval
        {
            get { return Status == PaymentStatusEnum.PendingApproval; }
        }

        /// <summary>
        /// Returns this object, so without JsonIgnore Json.NET would meet a self-referencing loop
        /// when serializing.
        /// </summary>
        [JsonIgnore]
        public IDisplayResult DisplayResult
        {
            get { return this; }
        }

        public PaymentMethodType PaymentMethodType
        {
            get
            {
                // Matching is exact and case-sensitive, so "credit card" or a null method falls to
                // Check.
                switch (PaymentMethod)
                {
                    case "OutOfBandCreditCard":
                    case "MelvivexCreditCard":
                    case "CreditCardStripe":
                    case "Credit Card":
                        return PaymentMethodType.CreditCard;
                    default:
                        return PaymentMethodType.Check;
                }
            }
        }

        public CreditCardAccount CreditCardAccount { get; set; }

        /// <summary>
        /// A payment with no vendor is treated as not excluded.
        /// </summary>
        public override bool IsTradingPartnerExcluded => Vendor?.IsSyncExcluded ?? false;
    }
    
}
