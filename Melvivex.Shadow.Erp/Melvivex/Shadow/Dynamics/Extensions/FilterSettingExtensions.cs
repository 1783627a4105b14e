/*
 * Collapses filter settings so that each SettingType appears once, with a value that is the
 * logical AND of every setting of that type.
 */
using System.Collections.Generic;
using System.Linq;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Dynamics.Extensions
{
    public static class FilterSettingExtensions
    {
        public static IEnumerable<FilterSetting> CondenseSyncFilterSettings(this IEnumerable<FilterSetting> filterSettings)
        {
            filterSettings.RequireNotNull("filterSettings");
            var condensedList = new List<FilterSetting>();
            foreach (var setting in filterSettings)
            {
                // At most one match can exist, because a type is added to the list only when it is
                // absent.
                var settingToUpdate = condensedList.SingleOrDefault(x => x.SettingType == setting.SettingType);
                if (settingToUpdate == null)
                {
                    // The first setting of a type becomes the kept entry, so the input object
                    // itself is changed; for example, inputs true, false, true for one type leave
                    // that object false.
                    settingToUpdate = setting;
                    condensedList.Add(setting);
                }
                //if ANY setting is false, make the final value false.
                settingToUpdate.SettingValue = settingToUpdate.SettingValue && setting.SettingValue;
            }
            return condensedList;
        }

    }
}
