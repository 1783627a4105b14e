using System.Threading.Tasks;

namespace RalveVio.Core.Utility
{
    public class CurrentTaskSynchronizationContext : ICurrentTaskSynchronizationContext
    {
        public TaskScheduler GetCurrentSynchronizationContext()
        {
            // Throws when the calling thread has no synchronization context.
            return TaskScheduler.FromCurrentSynchronizationContext();
        }
    }
}
