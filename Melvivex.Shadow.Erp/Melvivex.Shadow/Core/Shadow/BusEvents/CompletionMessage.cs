/*
 * Message types for a bus: one carries only its sender type argument, the other also carries a
 * context value set once.
 */
namespace Melvivex.Shadow.Core.Shadow.BusEvents
{
    public class CompletionMessage<TSender>
    {
    }

    public class CompletionMessage<TSender, TContext>
    {
        public TContext Context { get; private set; }

        public CompletionMessage(TContext context)
        {
            Context = context;
        }
    }
}
