/*
 * Telemetry logging service whose one hook, WizardWelcomeInvoked, has an empty body and does
 * nothing.
 */
using RalveVio.Core.Log;
using Melvivex.Shadow.Core.Shadow.Services;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class TelemetryLoggingService : ITelemetryLoggingService
    {
        public void WizardWelcomeInvoked()
        {
        }
    }
}
