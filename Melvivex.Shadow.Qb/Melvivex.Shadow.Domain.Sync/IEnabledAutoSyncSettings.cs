/*
 * A read-only counterpart of IAutoSyncSettings: an array from GetEnabledAutoSyncs plus
 * AutoSyncTime.
 */
using System;
using Melvivex.Shadow.Domain.Sync.AutoSyncSettings;

namespace Melvivex.Shadow.Domain.Sync
{
	public interface IEnabledAutoSyncSettings
	{
		AutoSyncSetting[] GetEnabledAutoSyncs();
		TimeSpan AutoSyncTime { get;}
	}
}
