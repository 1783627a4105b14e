using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels.Settings
{
    /// <summary>
    /// A filter value paired with its display text.
    /// </summary>
    public sealed class FormattedFilterItem
    {
        /// <summary>
        /// The enum member name; a value without a named member renders as its number.
        /// </summary>
        public string Description { get { return this.Value.ToString(); } }

        public FilterEnum Value { get; private set; }

        public FormattedFilterItem(FilterEnum value)
        {
            this.Value = value;
        }
    }

    /// <summary>
    /// The view model backing the FilterSetting Row screen.
    /// </summary>
    public class FilterSettingViewModel : Melvivex.Shadow.CommonUI.ViewModels.ShadowViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the FilterSettingViewModel class.
        /// </summary>
        public FilterSettingViewModel(FilterSetting filterSettingEntity)
        {
            // No null check; edits write straight into this contract, which the caller shares.
            this.FilterSettingEntity = filterSettingEntity;
        }

        /// <summary>
        /// Only set true in this class; nothing here clears it.
        /// </summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// Gets or sets the SettingType
        /// </summary>
        public FilterSettingType SettingType
        {
            get
            {
                return this.FilterSettingEntity.SettingType;
            }

            set
            {
                if (this.FilterSettingEntity.SettingType == value)
                {
                    return;
                }

                this.FilterSettingEntity.SettingType = value;
                // Marks the setting dirty but raises no change notification, so bound views do not
                // see the new value.
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the SettingValue
        /// </summary>
        public bool SettingValue
        {
            get
            {
                return this.FilterSettingEntity.SettingValue;
            }

            set
            {
                if (this.FilterSettingEntity.SettingValue == value)
                {
                    return;
                }

                this.FilterSettingEntity.SettingValue = value;
                // Same rule as SettingType: dirty, with no notification.
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets the underlying FilterSetting contract.
        /// </summary>
        public FilterSetting FilterSettingEntity { get; private set; }
    }
}
