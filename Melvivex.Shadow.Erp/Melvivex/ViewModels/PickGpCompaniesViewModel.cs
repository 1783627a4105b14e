/*
 * Drives the GP company selection step of setup. On load it queries the available companies,
 * preselects those whose database names are stored in the settings context, and picks the single
 * or multiple selection view from the selected count. Row view models report changes back, so the
 * summary and select-all state stay current. Moving back or forward stores the selection in the
 * settings and connection contexts and then sends a CompletionMessage with the direction. Moving
 * forward also publishes telemetry and requires a selection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Castle.Core.Internal;
using Melvivex.Extensions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using Melvivex.Shadow.Adapter.GP.ViewModels;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.CommonUI.Wpf;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using ViewModelEvents = Melvivex.Shadow.Core.Shadow.BusEvents.ViewModelEvents;
using Melvivex.Shadow.Dynamics;
using Melvivex.Shadow.Dynamics.Utilities;
using Melvivex.ContextData;
using Melvivex.Logging;
using Melvivex.Logging.MessageBodies;

namespace Melvivex.ViewModels
{
    public class PickGpCompaniesViewModel : ShadowViewModelBase
    {
        private readonly GPSettingsContext _gpSettingsContext;
        private readonly IGPConnectionContextData _connectionContextData;
        private readonly IGPSetupHelper _gpSetupHelper;
        private readonly GpTelemetryPublisher _telemetryPublisher;
        private bool _isMultipleCompanyViewEnabled;
        private ObservableCollection<GpCompanyInfoViewModel> _gpCompanies;
        private bool _gpCompanyHasFocus;

        /// <summary>
        /// Sets only the messenger and settings context; the commands, helper, connection context
        /// and telemetry publisher come from the longer constructor, which chains here.
        /// </summary>
        public PickGpCompaniesViewModel(IMessenger messenger, GPSettingsContext gpSettingsContext) : base(messenger)
        {
            this._gpSettingsContext = gpSettingsContext;
        }

        public PickGpCompaniesViewModel(IGPSetupHelper gpSetupHelper, IMessenger messenger,
            IGPConnectionContextData connectionContext, GpTelemetryPublisher telemetryPublisher, 
            GPSettingsContext gpSettingsContext) : this(messenger, gpSettingsContext)
        {
            this._gpSetupHelper = gpSetupHelper;
            this._connectionContextData = connectionContext;
            this._telemetryPublisher = telemetryPublisher;

            this.PreviousCommand = new RelayCommand(this.OnMovePrevious);
            // SaveCommand is enabled only while at least one row is selected.
            this.SaveCommand = new RelayCommand(this.OnChoosingCompaniesFinished, () => this.IsMoveNextEnabled);
        }

        public System.Windows.Input.ICommand PreviousCommand { get; set; }
        public System.Windows.Input.ICommand SaveCommand { get; }

        /// <summary>
        /// LoadedCommand and the toggle command build a new RelayCommand on each read, while
        /// PreviousCommand and SaveCommand are created once.
        /// </summary>
        public System.Windows.Input.ICommand LoadedCommand => new RelayCommand(this.OnLoaded);

        public System.Windows.Input.ICommand ToggleMultipleCompanyViewCommand
        {
            get { return new RelayCommand(this.ToggleMultipleCompanyView); }
        }

        public bool IsMoveNextEnabled => this.HasCompanyChosen();

        public string SetupPrompt => this.IsMultipleCompanyViewEnabled
            ? Resources.ChooseGpCompaniesSetupPrompt
            : Resources.ChooseGpCompanySetupPrompt;

        public string SelectHeader => this.IsMultipleCompanyViewEnabled
            ? Resources.ChooseGpCompaniesSelectCompaniesPrompt
            : Resources.ChooseGpCompaniesSelectCompanyPrompt;

        public string ToggleMultipleCompanyViewLink => this.IsMultipleCompanyViewEnabled
            ? Resources.ChooseGpCompaniesSwitchToSingleCompanyView
            : Resources.ChooseGpCompaniesSwitchToMultipleCompanyView;

        public override string ConfirmExitMessage => this._gpSettingsContext.IsInitialized
            ? Resources.ConfirmExit
            : Resources.ConfirmExitInitialization;

        /// <summary>
        /// Null rows count as unselected, and a null collection gives 0 and 0. Example: five
        /// companies with two selected pass 2 and 5 to the format string.
        /// </summary>
        public string ChosenCompaniesSummary
        {
            get
            {
                var chosen = 0;
                var possible = 0;

                if (this.GpCompanies != null)
                {
                    chosen = this.GpCompanies.Count(x => x?.IsSelected ?? false);
                    possible = this.GpCompanies.Count;
                }

                return string.Format(Resources.ChosenGpCompaniesSummary, chosen, possible);
            }
        }

        public bool IsMultipleCompanyViewEnabled
        {
            get { return this._isMultipleCompanyViewEnabled; }
            set
            {
                // Setting the current value does nothing and raises no events.
                if (value == this._isMultipleCompanyViewEnabled)
                    return;

                // When switching to single view, one company is chosen before the flag flips, and
                // the SelectedGpCompany setter clears the rest: with three selected, only the
                // first stays selected.
                if (value == false)
                {
                    this.SelectedGpCompany = this.GetSingleSelectedCompany();
                }

                this._isMultipleCompanyViewEnabled = value;
                
                this.RaisePropertyChanged(() => IsMultipleCompanyViewEnabled);
                this.RaisePropertyChanged(() => ToggleMultipleCompanyViewLink);
                this.RaisePropertyChanged(() => SetupPrompt);
                this.RaisePropertyChanged(() => SelectHeader);
            }
        }

        public bool AllGpCompaniesSelected
        {
            // An empty collection reads as true because All holds on no elements; a null
            // collection reads as false.
            get { return this.GpCompanies?.All(x => x.IsSelected) ?? false; }
            set
            {
                // Only rows whose state differs are changed; each change raises that row's
                // PropertyChanged, which OnRowViewModelChanged turns into summary updates.
                this.GpCompanies
                    .Where(x => x.IsSelected != value)
                    .ToList()
                    .ForEach(x => x.IsSelected = value);

                this.RaisePropertyChanged(() => AllGpCompaniesSelected);
            }
        }

        public ObservableCollection<GpCompanyInfoViewModel> GpCompanies
        {
            get { return this._gpCompanies; }
            set
            {
                if (this._gpCompanies == value)
                    return;

                // The handler moves from the old rows to the new ones, so only rows of the current
                // collection feed OnRowViewModelChanged; assigning the same instance returns early
                // and avoids a double subscription.
                if (this._gpCompanies != null)
                {
                    foreach (var gpViewModel in this._gpCompanies)
                    {
                        gpViewModel.PropertyChanged -= this.OnRowViewModelChanged;
                    }
                }

                this._gpCompanies = value;

                if (this._gpCompanies != null)
                {
                    foreach (var gpViewModel in this._gpCompanies)
                    {
                        gpViewModel.PropertyChanged += this.OnRowViewModelChanged;
                    }
                }

                this.RaisePropertyChanged(() => GpCompanies);
                this.RaisePropertyChanged(() => ChosenCompaniesSummary);
                this.RaisePropertyChanged(() => AreMultipleCompaniesAvailable);
            }
        }

        public GpCompanyInfoViewModel SelectedGpCompany
        {
            // With several rows selected, this reports the earliest in collection order.
            get { return this.GpCompanies?.FirstOrDefault(x => x.IsSelected); }
            set
            {
                // Null leaves the current selection untouched, for example when
                // GetSingleSelectedCompany finds no rows.
                if (value == null)
                    return;

                // Clearing every row first keeps exactly one row selected.
                this.GpCompanies.ToList().ForEach(x => x.IsSelected = false);
                value.IsSelected = true;
                
                this.RaisePropertyChanged(() => SelectedGpCompany);
            }
        }

        /// <summary>
        /// A null collection gives a null count, and the lifted comparison then yields false.
        /// </summary>
        public bool AreMultipleCompaniesAvailable => this.GpCompanies?.Count > 1;

        private bool HasCompanyChosen()
        {
            return this.GpCompanies?.Any(x => x.IsSelected) ?? false;
        }

        public bool GpCompanyHasFocus
        {
            get { return this._gpCompanyHasFocus; }
            set
            {
                this._gpCompanyHasFocus = value;
                this.RaisePropertyChanged(() => GpCompanyHasFocus);
            }
        }

        private void ToggleMultipleCompanyView()
        {
            this.IsMultipleCompanyViewEnabled = !this.IsMultipleCompanyViewEnabled;
        }

        private void OnMovePrevious()
        {
            // Saves the current selection, even an empty one, before sending Back.
            this.SaveSelectedGpCompanies();
            this.MessengerInstance.Send(
                new CompletionMessage<PickGpCompaniesViewModel, ViewModelEvents.NavigationDirection>(
                    ViewModelEvents.NavigationDirection.Back));
        }

        private void OnChoosingCompaniesFinished()
        {
            // Telemetry goes out before the selection check; ChosenGpCompanies is a deferred LINQ
            // query over GpCompanies, not a list.
            this._telemetryPublisher.PublishSingleValueTelemetryMessage(
                "GpUpToMelvivexCompaniesChosen", 
                new GpToMelvivexCompaniesChosenMessageBody
                {
                    ChosenGpCompanies = this.GpCompanies
                        .Where(x => x.IsSelected)
                        .Select(x => x.CompanyInfo),
                    TotalAvailableCompanies = this.GpCompanies.Count,
                });

            // Without a selected company this raises InvalidOperationException, so nothing is
            // saved and no Next message is sent.
            Check.Requires<InvalidOperationException>(this.IsMoveNextEnabled);
            this.SaveSelectedGpCompanies();

            this.MessengerInstance.Send(
                new CompletionMessage<PickGpCompaniesViewModel, ViewModelEvents.NavigationDirection>(
                    ViewModelEvents.NavigationDirection.Next));
        }

        private void SaveSelectedGpCompanies()
        {
            var selectedCompanies = this.GpCompanies
                .Where(x => x.IsSelected);

            // ToArray fixes the selection at this moment; the stored value is then read back and
            // handed to the connection context.
            this._gpSettingsContext.SyncGpToMelvivexSettingsCompanies = selectedCompanies
                .Select(x => new GpSettingsCompany
                {
                    CompanyDbName = x.DatabaseName,
                    GpCompanyName = x.Name,
                })
                .ToArray();
            this._connectionContextData.SetGpCompanies(this._gpSettingsContext.SyncGpToMelvivexSettingsCompanies);
        }

        protected void OnLoaded()
        {
            // The wait cursor covers the whole load. Order matters: rows must exist before the
            // settings can preselect them, and the view choice depends on how many rows end up
            // selected.
            using (WithCursor.Wait())
            {
                this.LoadAvailableGpCompanies();
                this.PreselectGpCompaniesFromSettings();
                this.SelectCorrectCompanyPluralityView();
            }
        }

        private void LoadAvailableGpCompanies()
        {
            // Each pair from the setup helper becomes an unselected row, with Key as the display
            // name and Value as the database name.
            var availableCompanies = this._gpSetupHelper
                .QueryGpCompaniesForInitialization(this._connectionContextData.SystemDbName,
                    this._connectionContextData.User)
                .Select(company => new GpCompanyInfoViewModel
                {
                    CompanyInfo = new GpCompanyInfo
                    {
                        Name = company.Key,
                        DatabaseName = company.Value
                    },
                    IsSelected = false,
                })
                .ToList();

            // Assigning through the property, not the field, subscribes the row handler and raises
            // the dependent notifications.
            this.GpCompanies = new ObservableCollection<GpCompanyInfoViewModel>(availableCompanies);
        }

        private void PreselectGpCompaniesFromSettings()
        {
            // Settings match rows by database name; with none stored, every row stays unselected.
            var settingsCompanyDbNames = this._gpSettingsContext.SyncGpToMelvivexSettingsCompanies?.Select(x => x.CompanyDbName).ToList();
            if (settingsCompanyDbNames.IsNullOrEmpty())
                return;

            this.GpCompanies.ToList().ForEach(company =>
            {
                // Each row is set explicitly, so rows absent from the settings become unselected,
                // and stored names with no matching row are ignored.
                company.IsSelected = settingsCompanyDbNames.Contains(company.DatabaseName);
            });
        }

        private void SelectCorrectCompanyPluralityView()
        {
            this.IsMultipleCompanyViewEnabled = this.GpCompanies.Count(x => x.IsSelected) > 1;
            if (!this.IsMultipleCompanyViewEnabled)
            {
                // The explicit selection is needed because the flag may already be false, and the
                // setter then returns early without choosing anything. Example: three rows with
                // none stored in settings give single view with the first row selected.
                this.SelectedGpCompany = this.GetSingleSelectedCompany();
                this.GpCompanyHasFocus = true;
            }
        }

        private GpCompanyInfoViewModel GetSingleSelectedCompany()
        {
            // Prefers the first selected row, falls back to the first row, and returns null for an
            // empty collection.
            return this.GpCompanies.FirstOrDefault(x => x.IsSelected) ?? this.GpCompanies.FirstOrDefault();
        }

        private void OnRowViewModelChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!(sender is GpCompanyInfoViewModel))
                return;

            // Select-all state is refreshed only for IsSelected changes; the summary is refreshed
            // for any row property change.
            if(e.PropertyName == nameof(GpCompanyInfoViewModel.IsSelected))
                this.RaisePropertyChanged(() => this.AllGpCompaniesSelected);

            this.RaisePropertyChanged(() => this.ChosenCompaniesSummary);
        }
    }
}
