/*
 * Filter-setting service that mirrors IERPRepository's calls, adding argument-free overloads and a
 * lookup of one setting by FilterSettingType.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface ISyncFilterSettingsService
    {
        void InsertMissingSyncFilterSettings();

        /// <summary>
        /// This parameterless overload leaves the choice of input settings to the implementation.
        /// </summary>
        int InsertUpdateSyncFilterSettings();

        int InsertUpdateSyncFilterSettings(IEnumerable<FilterSetting> updatedFilterSettings);

        IEnumerable<FilterSetting> QuerySyncFilterSetting();

        FilterSetting GetFilterSettingByType(FilterSettingType type);
    }
}
