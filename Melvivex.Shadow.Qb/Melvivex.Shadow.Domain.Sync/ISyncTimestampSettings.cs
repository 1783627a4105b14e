/*
 * Holds per-workflow sync timestamps as a list, with one call that saves them.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync
{
	public interface ISyncTimestampSettings
	{
		void SaveSyncTimestamps(List<SyncWorkflowTimestamp> timestamps);
		List<SyncWorkflowTimestamp> SyncTimestamps { get; set; }
	}
}
