using System;
using System.Linq;
using log4net;
using RalveVio.Core.Log;

namespace RalveVio.Core
{
    /// <summary>
    /// Keeps the list of recent user names; derived classes decide where it is stored.
    /// </summary>
    public abstract class RecentUserNamesStoreBase : IRecentUserNamesStore
    {
        public const int MaxRecentUserNames = 5;

        private readonly ILog _log;

        protected RecentUserNamesStoreBase(ILogManager logManager)
        {
            _log = logManager.GetLogger(GetType());
        }

        public abstract string[] GetRecentUserNames();

        public abstract void SaveRecentUserNames(string[] userNames);

        /// <summary>
        /// Puts the name first, drops an earlier entry of it (ignoring case) and keeps at most
        /// <see cref="MaxRecentUserNames"/> names.
        /// </summary>
        public void AddRecentUserName(string userName)
        {
            if (string.IsNullOrEmpty(userName))
                return;
            var userNames = new[] { userName }
                .Concat(GetRecentUserNames().Where(x => !string.Equals(x, userName, StringComparison.OrdinalIgnoreCase)))
                .Take(MaxRecentUserNames)
                .ToArray();
            _log.DebugFormat("Saving {0} recent user names.", userNames.Length);
            SaveRecentUserNames(userNames);
        }
    }
}
