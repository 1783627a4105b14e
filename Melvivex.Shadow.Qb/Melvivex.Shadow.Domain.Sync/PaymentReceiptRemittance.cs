/*
 * One remittance line of a payment receipt, applied to an invoice or credit memo. It tracks the
 * paid, discount and applied amounts and the credits applied against it, and builds its own
 * telemetry, which the receipt embeds.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace Melvivex.Shadow.Domain.Sync
{
    public class PaymentReceiptRemittance : EntityBase, IRemittanceLine, IChildDocument, IValidated, ITelemeterizable
    {
        public PaymentReceiptRemittance()
        {
            // Starting with an empty list makes AppliedRemainingAfterCredits sum to zero, because
            // Sum on a null list would throw.
            AppliedCredits = new List<AppliedCredit>();
        }

        public string InvoiceNumber { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public decimal Paid { get; set; }
        public decimal Discount { get; set; }
        public decimal AppliedAmount { get; set; }
        public decimal AmountPaid => Paid;

        public RemittanceType RemittanceType { get; set; }

        public Invoice Invoice { get; set; }

        public List<AppliedCredit> AppliedCredits { get; set; }

        public ICreditDocument CreditDocument
        {
            // The linked Invoice is treated as the credit document only for credit-memo lines;
            // other types give null.
            get { return RemittanceType == RemittanceType.CreditMemo ? Invoice : null; }
        }

        public decimal AppliedRemainingAfterCredits
        {
            // For example, AppliedAmount 100 with credits of 30 and 20 leaves 50.
            get { return AppliedAmount - AppliedCredits.Sum(y => y.AppliedAmount); }
        }

        public string DocumentNumber => InvoiceNumber;

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic expando = new ExpandoObject();

                // Falls back to the linked invoice's number when this line's own number is null or
                // empty.
                expando.InvoiceNumber = string.IsNullOrEmpty(InvoiceNumber) ? Invoice?.InvoiceNumber : InvoiceNumber;
                expando.Paid = Paid;
                expando.Discount = Discount;
                expando.AppliedAmount = AppliedAmount;
                expando.Invoice = Invoice?.TelemetryInformation;
                expando.RemittanceType = RemittanceType.ToString();
                expando.ItemName = "PaymentReceiptRemittance";

                return expando;
            }
        }
    }
}
