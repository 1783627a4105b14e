/*
 * Extends IEntityEmailService, so implementers also supply email query and update, alongside sync
 * agent version history and both sync and trading-partner filter settings.
 * InsertUpdateSyncFilterSettings returns an int, while InsertMissingSyncFilterSettings returns
 * nothing.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.Services.ImportEmails;

namespace Melvivex.Shadow.Core.Shadow.Repository
{
    public interface IERPRepository : IEntityEmailService
    {
        string GetCurrentSyncAgentVersion();

        void UpdateSyncAgentVersionHistory(string currentVersion);
        
        int InsertUpdateSyncFilterSettings(IEnumerable<FilterSetting> filterSettings);

        void InsertMissingSyncFilterSettings(IEnumerable<FilterSetting> filterSettings);

        /// <summary>
        /// Takes a PartnerTypeEnum, so each call asks for one partner kind, Vendor or Customer.
        /// </summary>
        IEnumerable<TradingPartnerFilterSetting> GetTradingPartnerFilterSettings(PartnerTypeEnum filterSettingType);

        IEnumerable<FilterSetting> QuerySyncFilterSetting();

        void UpsertTradingPartnerFilterSettings(IEnumerable<TradingPartnerFilterSetting> settings);
    }
}
