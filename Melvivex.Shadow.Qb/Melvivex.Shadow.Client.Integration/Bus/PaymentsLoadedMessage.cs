using Melvivex.Shadow.Client.Integration.Telemetry;

namespace Melvivex.Shadow.Client.Integration.Bus
{
    public class PaymentsLoadedMessage : TelemetryMessage
    {
        /// <summary>Number of bill payments loaded.</summary>
        public int BillPaymentsLoaded { get; set; }

        /// <summary>Number of check payments loaded.</summary>
        public int CheckPaymentsLoaded { get; set; }

        /// <summary>Total number of payments loaded.</summary>
        public int TotalPaymentsLoaded { get { return BillPaymentsLoaded + CheckPaymentsLoaded; } }

        /// <summary>Payments that can be sent to vendors.</summary>
        public int PaymentsAvailableToSend { get; set; }

        /// <summary>
        /// Set by the sender rather than derived here, so it can disagree with the counts above.
        /// </summary>
        public double PercentOfAvailablePaymentsCanSend { get; set; }
    }
}
