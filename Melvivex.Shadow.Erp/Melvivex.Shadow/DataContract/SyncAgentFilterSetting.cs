/*
 * One boolean sync filter setting, identified by Id and SettingType, with audit dates and the name
 * of whoever changed it. Equality ignores the audit fields, and Clone produces a separate instance
 * with the same values.
 */
namespace Melvivex.Shadow.DataContract
{
    using System;
    using RalveVio.Core.CodeContracts;

    public class SyncAgentFilterSetting : IEquatable<SyncAgentFilterSetting>, ICloneable
    {
        public int Id { get; set; }

        public SyncAgentFilterSettingType SettingType { get; set; }

        public bool SettingValue { get; set; }

        public DateTime? CreatedDate { get; set; }

        public DateTime? ModifiedDate { get; set; }

        public string ChangedBy { get; set; }

        /// <summary>
        /// A setting counts as not set when no ChangedBy value is recorded, null or empty alike.
        /// </summary>
        public bool IsNotSet
        {
            get { return string.IsNullOrEmpty(this.ChangedBy); }
        }

        public bool Equals(SyncAgentFilterSetting other)
        {
            other.RequireNotNull("other");
            // CreatedDate, ModifiedDate and ChangedBy are ignored, so settings that differ only in
            // audit data compare equal.
            return this.Id == other.Id && this.SettingType == other.SettingType && this.SettingValue == other.SettingValue;
        }

        public object Clone()
        {
            return new SyncAgentFilterSetting
            {
                Id = this.Id,
                SettingType = this.SettingType,
                SettingValue = this.SettingValue,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ChangedBy = this.ChangedBy == null ? null : (string)this.ChangedBy.Clone()
            };
        }
    }
}
