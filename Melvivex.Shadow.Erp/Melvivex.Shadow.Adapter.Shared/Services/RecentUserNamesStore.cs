/*
 * Persists the recent user names in the user settings. Each save replaces the whole list, and a
 * missing list reads back as an empty array.
 */
using RalveVio.Core;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class RecentUserNamesStore : RecentUserNamesStoreBase
    {
        private readonly UserSettings _userSettings = UserSettings.Initialize();

        public RecentUserNamesStore(ILogManager logManager)
            : base(logManager)
        {
        }

        public override string[] GetRecentUserNames()
        {
            return _userSettings.RecentUsers ?? new string[0];
        }

        public override void SaveRecentUserNames(string[] userNames)
        {
            _userSettings.RecentUsers = userNames;
            _userSettings.Save();
        }
    }
}
