/*
 * Builds an ISyncActivity tied to the given workflow controller, chosen by the supplied activity
 * type and sync type.
 */
using Melvivex.Shadow.Client.Common.Enums;
using Melvivex.Shadow.Client.Integration.Activities;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Domain
{
    public interface ISyncActivityFactory
    {
        ISyncActivity Make(IWorkflowController controller, ActivityType activityType, SyncType syncType);
    }
}
