/*
 * Wraps one GpCompanyInfo for a selectable list, exposing its name, its database name and a
 * change-notifying IsSelected flag.
 */
using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    using System.Diagnostics.CodeAnalysis;

    public class GpCompanyInfoViewModel : ShadowViewModelBase
    {
        private bool _isSelected;

        public GpCompanyInfo CompanyInfo
        {
            set;
            get;
        }

        /// <summary>
        /// Name and DatabaseName read through CompanyInfo on each access, so they throw
        /// NullReferenceException until CompanyInfo is set.
        /// </summary>
        public string Name => CompanyInfo.Name;

        public string DatabaseName => CompanyInfo.DatabaseName;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The notification fires only on an actual change, so setting true twice raises
                // one event.
                if (_isSelected == value) return;

                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }
    }
}
