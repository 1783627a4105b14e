/*
 * Keeps the recent user names in the user settings for the base store. Reading returns an empty
 * array when none are stored, and writing replaces the whole array and saves the settings at once.
 */
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.Configuration
{
	public class RecentUserNamesStore : RecentUserNamesStoreBase
	{
		private readonly IUserSettings _userSettings;

		public RecentUserNamesStore(ILogManager logManager, IUserSettings userSettings)
			: base(logManager)
		{
			this._userSettings = userSettings;
		}

		public override string[] GetRecentUserNames()
		{
			return this._userSettings.RecentUsers ?? new string[0];
		}

		public override void SaveRecentUserNames(string[] userNames)
		{
			this._userSettings.RecentUsers = userNames;
			this._userSettings.SaveAttempt();
		}
	}
}
