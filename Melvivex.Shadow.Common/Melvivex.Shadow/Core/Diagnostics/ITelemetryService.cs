using DORSANO.Sync.Contracts.Telemetry;
using System.Threading.Tasks;

namespace Melvivex.Shadow.Core.Diagnostics
{
    public interface ITelemetryService
    {
        /// <summary>
        /// Public entry point to add messages for telemetry.
        /// </summary>
        Task AddTelemetryMessagesAsync(TransportTelemetryContext context);
    }
}
