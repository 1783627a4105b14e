using System.Threading.Tasks;

namespace RalveVio.Core.Utility
{
    /// <summary>
    /// Gives the task scheduler of the calling thread's synchronization context, so work can be
    /// sent back to that thread (the UI thread).
    /// </summary>
    public interface ICurrentTaskSynchronizationContext
    {
        TaskScheduler GetCurrentSynchronizationContext();
    }
}
