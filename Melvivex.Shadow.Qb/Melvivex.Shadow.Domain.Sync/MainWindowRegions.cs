/*
 * Holds the view models for the main window's main region, auth region and user context, and
 * raises the matching change event whenever one is assigned. Each setter stores the value before
 * firing, so handlers that read the property see the new value.
 */
using System;
using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Domain.Sync
{
    public class MainWindowRegions : IMainWindowRegions
    {
        public event EventHandler OnMainRegionChanged;
        public event EventHandler OnAuthRegionChanged;
        public event EventHandler OnUserContextChanged;

        private ObservableObject _mainRegion;
        public ObservableObject MainRegion {
            get
            {
                return _mainRegion;
            }
            set
            {
                _mainRegion = value;
                // Fires on every assignment, including null or the same value, since there is no
                // equality check; with no subscribers the call is skipped.
                OnMainRegionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private ObservableObject _authRegion;
        public ObservableObject AuthRegion {
            get
            {
                return _authRegion;
            }
            set
            {
                _authRegion = value;
                OnAuthRegionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private ObservableObject _userContext;
        public ObservableObject UserContext {
            get
            {
                return _userContext;
            }
            set
            {
                _userContext = value;
                OnUserContextChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
