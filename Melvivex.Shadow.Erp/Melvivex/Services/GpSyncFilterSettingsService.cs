/*
 * Reads and writes sync filter settings for every company the connection context steps through,
 * using the ERP repository. A write first inserts any missing default settings for a company, then
 * queries that company's rows, copies in values from the condensed incoming settings whose
 * SettingType matches, and saves the rows. The per-company save results are then summed. A read
 * gathers every company's settings and condenses them into one sequence.
 */
namespace Melvivex.Services
{
    #region usings

    using System.Collections.Generic;
    using System.Linq;
    using ContextData;
    using Shadow.Core.Shadow.DataContract;
    using Shadow.Core.Shadow.DataInterface;
    using Shadow.Core.Shadow.Repository;
    using Shadow.Core.Shadow.Services;
    using Shadow.Dynamics.Extensions;

    #endregion

    public class GpSyncFilterSettingsService : ISyncFilterSettingsService
    {
        private readonly IERPRepository _repository;
        private readonly IGPConnectionContextData _connectionContextData;

        public GpSyncFilterSettingsService(
            IERPRepository repository, IGPConnectionContextData connectionContextData)
        {
            _repository = repository;
            _connectionContextData = connectionContextData;
        }

        public void InsertMissingSyncFilterSettings()
        {
            _connectionContextData.PerformActionOnAllCompanies(InsertMissingSyncFilterSettingsForCompany);
        }

        public int InsertUpdateSyncFilterSettings()
        {
            // Resets stored values to the defaults by sending the default settings through the
            // same update path.
            return InsertUpdateSyncFilterSettings(FilterSetting.GetDefaultSettings());
        }

        public int InsertUpdateSyncFilterSettings(IEnumerable<FilterSetting> updatedFilterSettings)
        {
            // Condensed once, before the per-company loop, so every company gets the same values.
            updatedFilterSettings = updatedFilterSettings.CondenseSyncFilterSettings();
            // Missing defaults are inserted before the query so that rows just added are among
            // those updated and saved. The per-company results are summed, so results 2 and 3 give
            // 5. Aggregate without a seed throws if no company yields a result.
            return _connectionContextData.GetResultsForAllCompanies(() =>
            {
                InsertMissingSyncFilterSettingsForCompany();
                var toUpdate = _repository.QuerySyncFilterSetting();
                UpdateFilterSettingValues(toUpdate, updatedFilterSettings);
                return _repository.InsertUpdateSyncFilterSettings(toUpdate);
            }).Aggregate((int total, int next) => total + next);
        }

        public FilterSetting GetFilterSettingByType(FilterSettingType type)
        {
            // SingleOrDefault returns null when no setting has the type and throws when the
            // condensed sequence holds more than one.
            return QuerySyncFilterSetting().SingleOrDefault(x => x.SettingType == type);
        }

        public IEnumerable<FilterSetting> QuerySyncFilterSetting()
        {
            return _connectionContextData.GetResultsForAllCompanies(() => _repository.QuerySyncFilterSetting())
                .SelectMany(x => x).CondenseSyncFilterSettings();
        }

        private void InsertMissingSyncFilterSettingsForCompany()
        {
            var defaultSettings = FilterSetting.GetDefaultSettings();
            _repository.InsertMissingSyncFilterSettings(defaultSettings);
        }

        /// <summary>
        /// Sets SettingValue on each item of toUpdate whose SettingType matches an incoming
        /// setting. When two incoming settings share a type, the later one wins. Items with no
        /// match keep their value.
        /// </summary>
        private static void UpdateFilterSettingValues(
            IEnumerable<FilterSetting> toUpdate, IEnumerable<FilterSetting> settingsWithNewValues)
        {
            using (var enumerator = settingsWithNewValues.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var settingWithNewValue = enumerator.Current;
                    toUpdate
                        .Where(x => x.SettingType == settingWithNewValue.SettingType).ToList()
                        .ForEach(x => x.SettingValue = settingWithNewValue.SettingValue);
                }
            }
        }
    }
}
