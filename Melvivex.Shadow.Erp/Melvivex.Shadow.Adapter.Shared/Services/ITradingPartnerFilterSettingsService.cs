/*
 * Contract for reading trading-partner filter settings by partner type, upserting a batch of
 * settings, and updating one entity's email address, which returns a string.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.BusEvents;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public interface ITradingPartnerFilterSettingsService
    {
        IEnumerable<TradingPartnerFilterSetting> GetFilterSettings(PartnerTypeEnum filterSettingType);
        void UpsertTradingPartnerFilterSettings(IEnumerable<TradingPartnerFilterSetting> settings);
        string UpdateEntityEmail(PartnerTypeEnum entityType, TradingPartnerFilterSetting entity, string emailAddress);
    }
}
