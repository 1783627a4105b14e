/*
 * Models a received customer payment with its remittance lines, and flattens both into dynamic
 * telemetry objects. The receipt's telemetry embeds the telemetry of each non-null remittance
 * line.
 */
using System;
using System.Dynamic;
using System.Linq;
using FluentValidation;

namespace Melvivex.Shadow.Domain.Sync
{
    public class PaymentReceipt : DocumentBase, ITelemeterizable
    {
        public Customer Customer { get; set; }
        public CustomerJob CustomerJob { get; set; }
        public string ReferenceNumber { get; set; }
        public string PaymentMethod { get; set; }
        public decimal Amount { get; set; }
        public DateTime SentDate { get; set; }
        /// <summary>
        /// Starts as an empty array, so IsRemittancePresent is false until lines are set. Null is
        /// still assignable, and both uses below handle it.
        /// </summary>
        public PaymentReceiptRemittance[] Remittance { get; set; } = new PaymentReceiptRemittance[0];

        public ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic expando = new ExpandoObject();

                expando.ReferenceNumber = ReferenceNumber;
                expando.DocumentClientReferenceId = ClientReferenceId;
                expando.MelvivexDocumentId = Id;
                expando.ItemName = "PaymentReceipt";
                expando.CustomerName = Customer?.DisplayName;
                expando.MelvivexCustomerId = Customer?.Id;
                expando.CustomerClientReferenceId = Customer?.ClientReferenceId;
                expando.Amount = Amount;
                expando.PaymentMethod = PaymentMethod;
                // Null lines are skipped, and a null array gives null. The LINQ query is deferred,
                // so it is evaluated only when the telemetry is enumerated.
                expando.Remittance = Remittance?.Where(x => x != null).Select(x => x.TelemetryInformation);

                return expando;
            }
        }

        public bool IsRemittancePresent => Remittance != null && Remittance.Any();

        /// <summary>
        /// Excluded only when a customer is set and flagged; a missing customer counts as not
        /// excluded.
        /// </summary>
        public override bool IsTradingPartnerExcluded => Customer?.IsSyncExcluded == true;

        public override string ToString()
        {
            return $"Customer: {Customer}, CheckNumber: {ReferenceNumber}, Amount: {Amount}";
        }
    }
}
