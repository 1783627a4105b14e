/*
 * Immutable message carrying whether workflow cancellation is currently allowed, sent whenever
 * that flag flips.
 */
namespace Melvivex.Shadow.Client.Integration.Workflow
{
    public class WorkflowCancellationAllowMessage
    {
        public WorkflowCancellationAllowMessage(bool isAllowed) {
            IsAllowed = isAllowed;
        }

        public bool IsAllowed { get; private set; }
    }
}
