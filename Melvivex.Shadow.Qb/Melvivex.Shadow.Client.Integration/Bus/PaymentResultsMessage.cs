/*
 * Telemetry message summing up a send-payments run: counts of voided and sent payments, per-status
 * counts on each side, and lists of per-payment summaries for failures and sends.
 * PaymentTelemetrySummary is the flat record used in those lists, with the amount as a decimal and
 * the check date kept as a string.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melvivex.Shadow.Client.Integration.Bus
{
    /// <summary>
    /// Message containing summary value results from Send Payments.
    /// </summary>
    public class PaymentResultsMessage : Telemetry.TelemetryMessage
    {
        public int PaymentsVoided { get; set; }
        public int CheckPaymentsSent { get; set; }
        public int BillPaymentsSent { get; set; }
        /// <summary>
        /// Computed with no setter, so it always equals checks plus bills; for example, 3 check and
        /// 5 bill payments give 8.
        /// </summary>
        public int TotalPaymentsSent { get { return CheckPaymentsSent + BillPaymentsSent; } }

        /// <summary>
        /// Per-status counts for the Melvivex side, kept apart from the QuickBooks update counts
        /// below.
        /// </summary>
        public int MelvivexSucceededPaymentsCount { get; set; }
        public int MelvivexSentPaymentsCount { get; set; }
        public int MelvivexPendingApprovalPaymentsCount { get; set; }
        public int MelvivexFailedPaymentsCount { get; set; }
        public int QuickBooksUpdateFailedCount { get; set; }
        public int QuickBooksUpdateSucceededCount { get; set; }

        /// <summary>
        /// These lists are independent of the counts above; nothing here keeps a list's length
        /// equal to its matching count.
        /// </summary>
        public IEnumerable<PaymentTelemetrySummary> QuickBooksFailedPayments { get; set; }
        public IEnumerable<PaymentTelemetrySummary> MelvivexFailedPayments { get; set; }
        public IEnumerable<PaymentTelemetrySummary> SentPayments { get; set; }
    }

    public class PaymentTelemetrySummary
    {
        public string CheckNumber { get; set; }
        public decimal Amount { get; set; }
        public string Vendor { get; set; }
        public string CheckDate { get; set; }
        public bool MelvivexFailed { get; set; }
        public string ClientReferenceId { get; set; }
        public string Status { get; set; }
    }
}
