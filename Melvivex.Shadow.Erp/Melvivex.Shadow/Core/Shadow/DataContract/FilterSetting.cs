/*
 * Supplies the per-user on/off sync filter record and the default value for each filter type.
 * GetDefaultSettings walks every name of FilterSettingType, parses it back to its enum value and
 * asks GetDefaultValueByType for that type's default. GetDefaultValueByType reads the static table
 * and falls back to true for any type the table does not list. The resulting settings carry only
 * type and value, so the caller must fill in Id, dates and user ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Melvivex.Shadow.Core.Shadow.DataContract
{
    /// <summary>
    /// One on/off sync filter for a user, keyed by SettingType.
    /// </summary>
    [Serializable]
    public class FilterSetting
    {
        /// <summary>
        /// Every type is on by default except DisplayOnlyMelvivexPaymentBatches.
        /// </summary>
        [IgnoreDataMember]
        static readonly Dictionary<FilterSettingType, bool> DefaultSettingValuesByType = new Dictionary<FilterSettingType, bool>
        {
            { FilterSettingType.SyncAP, true },
            { FilterSettingType.SyncAPDown, true },
            { FilterSettingType.SyncAR, true },
            { FilterSettingType.SyncARDown, true },
            { FilterSettingType.SyncNewAPVendors, true },
            { FilterSettingType.SyncNewARCustomers, true },
            { FilterSettingType.SyncBankAccount, true },
            { FilterSettingType.SyncPaymentCommand, true },
            { FilterSettingType.DisplayOnlyMelvivexPaymentBatches, false },
        };

        /// <summary>
        /// Fallback for enum members absent from the table above, so a type not listed there starts
        /// out on.
        /// </summary>
        [IgnoreDataMember]
        const bool DefaultDefaultSettingValue = true;

        public virtual int Id { get; set; }

        public virtual DateTime CreatedDate { get; set; }

        public virtual DateTime ModifiedDate { get; set; }

        public virtual FilterSettingType SettingType { get; set; }

        public virtual bool SettingValue { get; set; }

        public virtual string UserId { get; set; }

        public virtual string VpUserId { get; set; }

        /// <summary>
        /// Returns one setting per enum name with its default value; Id, dates and user ids are
        /// left unset.
        /// </summary>
        public static IEnumerable<FilterSetting> GetDefaultSettings() =>
            Enum.GetNames(typeof(FilterSettingType))
                .Select(x =>
                {
                    // Because each name is parsed separately, an enum with two names for one value
                    // would yield two settings with the same type.
                    var type = (FilterSettingType)Enum.Parse(typeof(FilterSettingType), x);
                    return new FilterSetting
                    {
                        SettingType = type,
                        SettingValue = GetDefaultValueByType(type)
                    };
                })
                .ToArray();

        public static bool GetDefaultValueByType(FilterSettingType type)
        {
            // ContainsKey guards the indexer below, which would throw for a type missing from the
            // table.
            if (!DefaultSettingValuesByType.ContainsKey(type))
            {
                return DefaultDefaultSettingValue;
            }

            return DefaultSettingValuesByType[type];
        }
    }
}
