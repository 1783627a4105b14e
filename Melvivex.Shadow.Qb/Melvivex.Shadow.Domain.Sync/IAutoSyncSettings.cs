/*
 * Holds the list of auto-sync settings and an AutoSyncTime. SaveAutoSyncSetting takes both, so one
 * call supplies the list and the time together.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Sync.AutoSyncSettings;

namespace Melvivex.Shadow.Domain.Sync
{
	public interface IAutoSyncSettings
	{
		List<AutoSyncSetting> GetAutoSyncSettings();
		void SaveAutoSyncSetting(List<AutoSyncSetting> settings, TimeSpan autoSyncTime);
		List<AutoSyncSetting> AutoSyncSettings { get; set; }
		TimeSpan AutoSyncTime { get; }
	}
}
