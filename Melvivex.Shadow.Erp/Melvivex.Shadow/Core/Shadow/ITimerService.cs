/*
 * Registers an ITimerClient with an interval counted in minutes.
 */
namespace Melvivex.Shadow.Core.Shadow
{
    public interface ITimerService
    {
        void Register(int timeIntervalInMinutes, ITimerClient timerClient);
    }
}
