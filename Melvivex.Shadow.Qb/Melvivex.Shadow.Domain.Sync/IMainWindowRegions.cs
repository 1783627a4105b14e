using System;
using System.Linq;
using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Domain.Sync
{
    /// <summary>
    /// Defines an object that points to the 3 main window regions.
    /// </summary>
    public interface IMainWindowRegions
    {
        // Views and ViewModels are intertwined in this framework. It would be a little more proper to have these
        // ViewModels defined more specifically as implementations from interface implementations, but that
        // would make unit testing REALLY hard. So we're settling for a compromise by referencing
        // the base class MvvmLight's ObjectModel (and using constant helper objects to keep it semi-type safe).
        // Note that nothing else in the xaml is reference directly like this. As there is more than one data template
        // referenced, it's probably acceptable if we're a little more specific here.

        #region Properties

        /// <summary>
        /// Gets or sets the view model for the main region
        /// </summary>
        ObservableObject MainRegion { get; set; }


        /// <summary>
        /// Gets or sets the view model for the auth region
        /// </summary>
        ObservableObject AuthRegion { get; set; }

        /// <summary>
        /// Gets or sets the view model for the user context
        /// </summary>
        ObservableObject UserContext { get; set; }

        #endregion


        #region Events

        /// <summary>
        /// Indicates that something changed in the MainRegion
        /// </summary>
        event EventHandler OnMainRegionChanged;


        /// <summary>
        /// Indicates that something changed in the AuthRegion
        /// </summary>
        event EventHandler OnAuthRegionChanged;

        /// <summary>
        /// Indicates that something changed in the UserContext region
        /// </summary>
        event EventHandler OnUserContextChanged;

        #endregion
    }
}
