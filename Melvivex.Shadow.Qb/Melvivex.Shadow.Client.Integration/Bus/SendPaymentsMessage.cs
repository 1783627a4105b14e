using System.Linq;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Client.Integration.Workflow;

namespace Melvivex.Shadow.Client.Integration.Bus
{
    /// <summary>
    /// Message containing summary value results from Sending Payments.
    /// </summary>
    public class SendPaymentsMessage : TelemetryMessage
    {
        public int CheckPaymentsSent { get; set; }
        public int BillPaymentsSent { get; set; }
        /// <summary>
        /// Derived and read-only; setting either count updates it.
        /// </summary>
        public int TotalPaymentsSent { get { return CheckPaymentsSent + BillPaymentsSent; } }
    }
}
