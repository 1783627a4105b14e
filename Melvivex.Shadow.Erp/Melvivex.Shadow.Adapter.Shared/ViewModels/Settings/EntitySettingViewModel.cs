/*
 * Backs a settings page where the user picks which trading partners, and their documents, to sync.
 * OnLoaded fetches the filter settings for EntityType from the service into _allEntities. Search
 * and category filters then assign subsets to EntityList, whose setter moves PropertyChanged
 * subscriptions so that row edits refresh the select-all flags and the summary. Saving sends dirty
 * rows back to the service and broadcasts a poll and a notification. Leaving, switching tabs or
 * refreshing with unsaved rows asks through the messenger whether to save first, and subclasses
 * supply the entity wording, permissions and type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Adapter.Shared.Dialog;
using Melvivex.Shadow.Adapter.Shared.Logging;
using Melvivex.Shadow.Adapter.Shared.Logging.TelemetryMessageBodies;
using Melvivex.Shadow.Adapter.Shared.Properties;
using Melvivex.Shadow.Adapter.Shared.Services;
using Melvivex.Shadow.Adapter.Shared.ViewModels.Extensions;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.DataContract;
using Melvivex.Shadow.Core.Shadow.Resources;
using Melvivex.Extensions;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels.Settings
{
    public abstract class EntitySettingViewModel : ShadowViewModelBase
    {
        private readonly IERPStringResources _erpStringResources;
        private readonly SharedTelemetryPublisher _telemetryPublisher;
        private readonly IMelvivexContext _melvivexContext;
        private readonly IEditEmailResultMessageConverter _editEmailResultMessageConverter;
        private readonly ITradingPartnerFilterSettingsService _tradingPartnerFilterSettingsService;

        private IEnumerable<ContactRowViewModel> _entityList;
        private IList<ContactRowViewModel> _allEntities;
        private string _entitySearchPhrase;
        private FormattedFilterItem _visibleEntityCategory;
        /// <summary>
        /// Set while a select-all setter changes many rows, so OnRowViewModelChanged skips the
        /// per-row events and the setter raises its notifications once.
        /// </summary>
        private bool _updatingAllEntiities;

        protected EntitySettingViewModel(IMelvivexContext melvivexContext, IERPStringResources erpStringResources, IEditEmailResultMessageConverter editEmailResultMessageConverter, ITradingPartnerFilterSettingsService tradingPartnerFilterSettingsService, SharedTelemetryPublisher telemetryPublisher)
        {
            // Only the context and string resources are checked; the other dependencies are stored
            // as given.
            melvivexContext.RequireNotNull(() => melvivexContext);
            erpStringResources.RequireNotNull(() => erpStringResources);

            _melvivexContext = melvivexContext;
            _erpStringResources = erpStringResources;
            _telemetryPublisher = telemetryPublisher;
            _editEmailResultMessageConverter = editEmailResultMessageConverter;
            _tradingPartnerFilterSettingsService = tradingPartnerFilterSettingsService;
            RefreshCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(OnRefresh);
            LoadedCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(OnLoaded);
            SaveCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand(SaveFilterSetting, CanSave);
            EditEmailCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand<string>(OnEditEmail);
        }

        public System.Windows.Input.ICommand SaveCommand { get; }
        public System.Windows.Input.ICommand LoadedCommand { get; }
        public System.Windows.Input.ICommand RefreshCommand { get; }
        public System.Windows.Input.ICommand EditEmailCommand { get; }
        public IMelvivexContext MelvivexContext => _melvivexContext;
        public string NoEmailToolTipCopy => string.Format(Resources.NoEmailForEntityTooltip, EntityName, _erpStringResources.ErpTitle);
        public string SelectEntityToolTipCopy => string.Format(Resources.SelectEntityToolTipCopy, EntityName);
        public string SelectDocumentToolTipCopy => string.Format(Resources.SelectDocumentToolTipCopy, DocumentName);

        public abstract bool HasPermissions { get; }
        public abstract string MissingPermissionsMessage { get; }
        public bool AllEntitiesSelected
        {
            get
            {
                // An empty list counts as all selected, since All is true for no rows.
                return EntityList != null && EntityList.All(x => x.SyncEnabled);
            }
            set
            {
                _updatingAllEntiities = true;
                var startTime = DateTime.UtcNow;
                // Acts only on the rows currently visible in EntityList and touches only rows
                // whose value differs; a null EntityList throws here.
                EntityList.Where(x => x.SyncEnabled != value).ForEach(x => { x.SyncEnabled = value; });
                RaisePropertyChanged(() => AllEntitiesSelected);
                RaisePropertyChanged(() => EntityFilterSummary);
                // The elapsed milliseconds are published under a name built from EntityName, such
                // as GPVendorFilterSettingSelectAllPerformance for an EntityName of Vendor.
                var deltaTime = (DateTime.UtcNow - startTime).TotalMilliseconds;
                _telemetryPublisher.PublishSingleValueTelemetryMessage( string.Format("GP{0}FilterSettingSelectAllPerformance", EntityName) , string.Format("DurationMilliseconds:{0}", deltaTime));
                _updatingAllEntiities = false;
            }
        }

        public bool AllEntityDocumentsSelected
        {
            get
            {
                // Rows with sync off are ignored, but at least one row must be on: rows (on,
                // documents on) and (off, documents off) give true, while all rows off gives
                // false.
                return EntityList != null && EntityList.All(x => x.SyncDocumentsEnabled || !x.SyncEnabled) && EntityList.Any(x => x.SyncEnabled);
            }
            set
            {
                _updatingAllEntiities = true;
                var startTime = DateTime.UtcNow;
                // Documents are only switched on rows that are themselves enabled.
                EntityList.Where(x => x.SyncEnabled && x.SyncDocumentsEnabled != value).ForEach(x => { x.SyncDocumentsEnabled = value; });
                RaisePropertyChanged(() => AllEntityDocumentsSelected);
                RaisePropertyChanged(() => EntityFilterSummary);
                var deltaTime = (DateTime.UtcNow - startTime).TotalMilliseconds;
                _telemetryPublisher.PublishSingleValueTelemetryMessage(string.Format("GP{0}FilterSettingSelectAllDocumentsPerformance", EntityName), string.Format("DurationMilliseconds:{0}", deltaTime));
                _updatingAllEntiities = false;
            }
        }
        public string EntityFilterSummary
        {
            get
            {
                // A null list gives an empty string. With no enabled rows the summary omits
                // document counts; otherwise it adds the number of rows with documents enabled,
                // counted over every visible row.
                return EntityList != null ?
                    !EntityList.Any(x => x.SyncEnabled) ?
                    string.Format(Resources.SyncFilterSummaryMessageWithoutDocuments, EntityList.Count(x => x.SyncEnabled), EntityList.Count(), EntityName) :
                    string.Format(Resources.SyncFilterSummaryMessageWithDocuments, EntityList.Count(x => x.SyncEnabled), EntityList.Count(), EntityName, CapitalDocumentName, EntityList.Count(x => x.SyncDocumentsEnabled)) : string.Empty;
            }
        }
        public abstract string CapitalDocumentName { get;  }
        protected abstract string EntityName { get; }
        protected abstract string DocumentName { get; }
        protected abstract PartnerTypeEnum EntityType { get; }
        public string EntitySearchPhrase
        {
            get
            {
                return _entitySearchPhrase;
            }
            set
            {
                if (_entitySearchPhrase != value)
                {
                    _entitySearchPhrase = value;
                    RaisePropertyChanged(() => EntitySearchPhrase);
                    // A null phrase leaves the list as it is, while an empty phrase matches every
                    // row.
                    if (_allEntities != null && _entitySearchPhrase != null)
                    {
                        // The search always starts from the full set, so it replaces any category
                        // filter rather than narrowing it; Id and Name are matched
                        // case-insensitively as substrings.
                        EntityList = _allEntities.Where(x => x.Id.ToLower().Contains(_entitySearchPhrase.ToLower()) || x.Name.ToLower().Contains(_entitySearchPhrase.ToLower())).ToList();
                    }
                }
            }
        }

        /// <summary>
        /// Builds new items on each read, one per FilterEnum value.
        /// </summary>
        public static IEnumerable<FormattedFilterItem> FilterSelections => Enum.GetValues(typeof(FilterEnum)).Cast<FilterEnum>().Select(x => new FormattedFilterItem(x));

        public FormattedFilterItem VisibleEntityCategory
        {
            get
            {
                return _visibleEntityCategory;
            }
            set
            {
                if (_visibleEntityCategory != value)
                {
                    _visibleEntityCategory = value;
                    RaisePropertyChanged(() => VisibleEntityCategory);
                    // A null selection maps to the enum's zero value, and a value outside the
                    // three cases leaves EntityList unchanged.
                    var filtering = (FilterEnum)(_visibleEntityCategory?.Value ?? 0);
                    if (_allEntities != null)
                    {
                        switch (filtering)
                        {
                            case FilterEnum.All:
                                // The full list itself is assigned, not a copy, so switching back
                                // to All hands the same instance to EntityList.
                                EntityList = _allEntities;
                                break;
                            case FilterEnum.Selected:
                                EntityList = _allEntities.Where(x => x.SyncEnabled).ToList();
                                break;
                            case FilterEnum.Unselected:
                                EntityList = _allEntities.Where(x => !x.SyncEnabled).ToList();
                                break;
                        }
                    }
                }
            }
        }

        public IEnumerable<ContactRowViewModel> EntityList
        {
            get
            {
                return _entityList;
            }
            set
            {
                // Returning early on the same instance keeps rows from being subscribed twice.
                if (Equals(_entityList, value))
                {
                    return;
                }
                // Old rows are detached before new ones attach, so rows hidden by a filter stop
                // raising summary updates until they are shown again.
                if (_entityList != null)
                {
                    foreach (var contact in _entityList)
                    {
                        contact.PropertyChanged -= OnRowViewModelChanged;
                    }
                }
                _entityList = value;
                if (_entityList != null)
                {
                    foreach (var contact in _entityList)
                    {
                        contact.PropertyChanged += OnRowViewModelChanged;
                    }
                }
                RaisePropertyChanged(() => EntityList);
            }
        }
        protected static string GetMissingPermissionsMessage(string[] missingPermissions)
        {
            // For {"A", "B"} this yields "• A\n• B." followed by a newline.
            return $"• {string.Join("\n• ",missingPermissions)}.{Environment.NewLine}";
        }

        protected void OnNavigateAway(MainRegionChangingMessage obj)
        {
            // Both registrations are dropped after prompting, so the prompt fires once until
            // OnLoaded registers again.
            SaveConfirmation("leave the page");
            MessengerInstance.Unregister<TabControlIndexChangingMessage>(this);
            MessengerInstance.Unregister<MainRegionChangingMessage>(this);
        }

        protected void OnChangeTabs(TabControlIndexChangingMessage obj)
        {
            SaveConfirmation("change tabs");
            MessengerInstance.Unregister<TabControlIndexChangingMessage>(this);
            MessengerInstance.Unregister<MainRegionChangingMessage>(this);
        }

        protected abstract SyncOptionsEnum SyncOption { get; }

        private void OnRowViewModelChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Events from other senders, and every row event during a select-all, are ignored.
            if (!(sender is ContactRowViewModel) || _updatingAllEntiities)
            {
                return;
            }
            if (e.PropertyName == "SyncEnabled")
            {
                RaisePropertyChanged(() => AllEntitiesSelected);
            }
            if (e.PropertyName == "SyncDocumentsEnabled")
            {
                RaisePropertyChanged(() => AllEntityDocumentsSelected);
            }
            // The summary is refreshed for any row property change.
            RaisePropertyChanged(() => EntityFilterSummary);
        }

        private void OnRefresh()
        {
            // Prompts to save unsaved rows, then reloads, which replaces _allEntities and
            // EntityList with fresh rows from the service.
            SaveConfirmation("refresh");
            OnLoaded();
        }

        private void OnLoaded()
        {
            // Runs on each load and refresh, so the earlier registrations are dropped first.
            MessengerInstance.Unregister<MainRegionChangingMessage>(this);
            MessengerInstance.Unregister<TabControlIndexChangingMessage>(this);
            MessengerInstance.Register<MainRegionChangingMessage>(this, OnNavigateAway);
            MessengerInstance.Register<TabControlIndexChangingMessage>(this, OnChangeTabs);

            // Each setting gets a new row view model, so earlier rows and their dirty flags are
            // discarded.
            _allEntities = _tradingPartnerFilterSettingsService.GetFilterSettings(EntityType).Select(x => new ContactRowViewModel(x)).ToList();

            EntityList = _allEntities;
            RaisePropertyChanged(() => AllEntitiesSelected);
            RaisePropertyChanged(() => AllEntityDocumentsSelected);
            RaisePropertyChanged(() => EntityFilterSummary);
        }

        private bool CanSave()
        {
            // Checks the full loaded set when present, so edits hidden by a search still enable
            // saving.
            return EntityList != null && (_allEntities ?? EntityList).Any(x => x.IsDirty);
        }

        private void SaveFilterSetting()
        {
            // Dirty rows from the full loaded set are sent, including rows hidden by a search or
            // filter.
            _tradingPartnerFilterSettingsService.UpsertTradingPartnerFilterSettings((_allEntities ?? EntityList).Where(x => x.IsDirty).Select(x => x.FilteredEntity));
            // Clears the dirty flag on every loaded row, not only the ones just sent.
            foreach (var dirty in (_allEntities ?? EntityList))
            {
                dirty.IsDirty = false;
            }
            // The message looks only at visible rows: if any enabled one lacks an email, the
            // DocumentName-specific message is used, which only a DocumentName of payable or
            // receivable picks out.
            var saveText = EntityList.Any(x => x.SyncEnabled && string.IsNullOrEmpty(x.Email)) ? DocumentName.GetSaveFilterSettingsString() : string.Format(Resources.SaveFilterMessage, DocumentName);
            // Asks for an immediate sync-preview poll for this page's SyncOption after saving.
            MessengerInstance.Send(new SyncPreviewPollNowMessage(SyncOption));
            MessengerInstance.Send(new UserNotificationMessage(saveText, false));
        }

        private void SaveConfirmation(string navigateAwayType)
        {
            if (EntityList == null)
            {
                return;
            }
            if ((_allEntities ?? EntityList).Any(x => x.IsDirty))
            {
                // The prompt instance doubles as the messenger token, so SaveFilterSettingsAction
                // receives only the completion for this prompt.
                var message = new YesNoWithActionsMessage
                {
                    ConfirmPrompt = string.Format(Resources.SyncFilterTabChangeConfirmation, navigateAwayType),
                    NoString = Resources.MessageNo,
                    YesString = Resources.MessageYes
                };
                MessengerInstance.Register<CompletionMessage<YesNoWithActionsMessage, bool>>(this, message, SaveFilterSettingsAction);
                MessengerInstance.Send(message);
            }
        }

        private void SaveFilterSettingsAction(CompletionMessage<YesNoWithActionsMessage, bool> message)
        {
            // Context holds the user's answer, and only yes saves.
            if (message.Context)
            {
                SaveFilterSetting();
            }
        }

        private void OnEditEmail(string fullId)
        {
            // Looks up the row among the visible ones; First throws if fullId is not there.
            var entity = EntityList.First(x => x.FullId == fullId);
            var vm = new EditEmailViewModel(MessengerInstance,entity.Email);            
            var dialog = new EditEmailDialog(vm);
            bool? dialogResult = false;
            // The dialog is shown through InvokeOnUI and its result is read afterwards.
            InvokeOnUI.Invoke(() =>
            {
                dialogResult = dialog.ShowDialog();
            });            

            if (dialogResult == true)
            {
                // Read before the update, so it reflects whether the row had no email, or only
                // whitespace, beforehand.
                var isEmailBeingAdded =  string.IsNullOrEmpty(entity.Email?.Trim());
                var editEmailResultMessage = _tradingPartnerFilterSettingsService.UpdateEntityEmail(EntityType, entity.FilteredEntity, vm.EmailAddress);
                // Success is recognised only by the service returning exactly the success resource
                // text.
                var wasEditSuccessful = editEmailResultMessage == Resources.SuccessfulEditEmailResult;

                // Telemetry is published only when an email is being added, for success and
                // failure alike.
                if (isEmailBeingAdded)
                {
                    PublishEditEmailTelemetry( entity.FilteredEntity, wasEditSuccessful, editEmailResultMessage);
                }
                // The row keeps its old email unless the service reports success; otherwise the
                // raw result is turned into a user-facing message.
                if (wasEditSuccessful)
                {
                    entity.Email = vm.EmailAddress;
                }
                else
                {                    
                    MessengerInstance.Send(new UserNotificationMessage(_editEmailResultMessageConverter.GetUserFriendlyMessage(editEmailResultMessage), true));
                }
            }
        }

        private void PublishEditEmailTelemetry(TradingPartnerFilterSetting entity, bool wasEditSuccessful, string result)
        {
            // Bundles the filter setting, the outcome and the raw result text under the EmailAdded
            // telemetry name.
            var messageBody = new EditEmailResultMessageBody
            {
                Entity = entity,
                Result = wasEditSuccessful
                    ? EditEmailResult.Success
                    : EditEmailResult.Failure,
                ResultText = result
            };
            _telemetryPublisher.PublishSingleValueTelemetryMessage("EmailAdded", messageBody);
        }
    }
}
