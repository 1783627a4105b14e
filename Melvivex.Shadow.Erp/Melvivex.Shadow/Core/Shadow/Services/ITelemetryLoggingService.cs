/*
 * Single parameterless, void logging call that returns nothing.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface ITelemetryLoggingService
    {
        void WizardWelcomeInvoked();
    }
}
