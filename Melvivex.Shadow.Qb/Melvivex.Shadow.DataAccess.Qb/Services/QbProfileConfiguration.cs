/*
 * Holds the settings for one profile, keyed by an id fixed at construction. The constructor sets
 * every text property to an empty string and the restore time to null, so readers see empty values
 * rather than null text until they are assigned.
 */
using System;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QbProfileConfiguration
    {
        public QbProfileConfiguration(string profileId)
        {
            ProfileId = profileId;
            FilePath = string.Empty;
            LastRestoreTime = null;
            FileIdentifier = string.Empty;
            AuthorizationPreferences = string.Empty;
            CompanyName = string.Empty;
            QuickBooksVersion = string.Empty;
        }

        /// <summary>
        /// Has a private setter, so it cannot change after construction.
        /// </summary>
        public string ProfileId { get; private set; }

        public string FilePath { get; set; }

        public DateTime? LastRestoreTime { get; set; }

        public string FileIdentifier { get; set; }

        public string AuthorizationPreferences { get; set; }

        public string CompanyName { get; set; }

        public string QuickBooksVersion { get; set; }
    }
}
