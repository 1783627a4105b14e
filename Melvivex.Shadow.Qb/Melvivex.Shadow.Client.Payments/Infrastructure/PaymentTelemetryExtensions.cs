using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Infrastructure
{
    public static class PaymentTelemetryExtensions
    {
        /// <summary>
        /// The share, in percent, of the loaded payments that can still be sent; 0 when none are
        /// loaded.
        /// </summary>
        public static double PercentOfAvailablePaymentsCanSend(this IEnumerable<Payment> payments, int paymentsAvailableToSend)
        {
            var loaded = payments.Count();
            return loaded == 0 ? 0 : 100.0 * paymentsAvailableToSend / loaded;
        }
    }
}
