/*
 * Single callback that receives a long tick value.
 */
namespace Melvivex.Shadow.Core.Shadow
{
    public interface ITimerClient
    {
        void OnTick(long tick);
    }
}
