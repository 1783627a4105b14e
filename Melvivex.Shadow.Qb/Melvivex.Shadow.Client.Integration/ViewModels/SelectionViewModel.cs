/*
 * Lets the user pick documents from a list and keeps their exclusion flags in step with a stored
 * exclusion list. The constructor marks each item from that list, then hides or sorts excluded
 * items according to the user setting. It wraps each item in a SelectableItemViewModel whose
 * changes refresh AllItemsSelected. Completing saves the exclusion flags and returns the selected
 * items. Refreshing, whether directly or through a change of HideExcludedItems, also saves them
 * and ends the page's task with a Refresh status and an empty array.
 */
namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;

    using GalaSoft.MvvmLight.CommandWpf;

    using Melvivex.Shadow.Client.Common.ViewModels;
    using Melvivex.Shadow.Client.Integration.Workflow;
    using Melvivex.Shadow.Core.Extensions;
    using Melvivex.Shadow.Domain.Sync;
    using Melvivex.Shadow.Domain.Sync.Extensions;
    using Melvivex.Shadow.Domain.Sync.Services;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;

    public class SelectionViewModel<T> : AsyncViewModel<T[]> where T : IExcludableDocument
    {
        private readonly IDocumentExclusionService _documentExclusionService;
        private readonly IUserSettings _userSettings;

        public SelectionViewModel(T[] items, string headerText, string buttonText, IWorkflowManager workflowManager, ILogManager logManager, IDocumentExclusionService documentExclusionService, IUserSettings userSettings)
            : this(items, headerText, buttonText, x => false, workflowManager, logManager, documentExclusionService, x => false, userSettings)
        {
        }

        public SelectionViewModel(T[] items, string headerText, string buttonText, Func<T, bool> hasChildrenFunc, IWorkflowManager workflowManager, ILogManager logManager, IDocumentExclusionService documentExclusionService, Func<T, bool> showChildrenByDefaultFunc, IUserSettings userSettings)
            : base(workflowManager, logManager)
        {
            CodeContractExtensions.RequireNotNull(userSettings, nameof(userSettings));

            _documentExclusionService = documentExclusionService;
            _userSettings = userSettings;
            
            RefreshCommand = new RelayCommand(OnRefresh);

            HeaderText = headerText;
            ButtonText = buttonText;

            var excludedDocuments = _documentExclusionService.GetExcludedDocuments();
            // Sets IsExcluded on the caller's item objects themselves, before filtering, so the
            // filter and sort below see the stored exclusions.
            items.ForEach(i => i.IsExcluded = i.IsDocumentInExclusionList(excludedDocuments));

            // hasChildrenFunc and showChildrenByDefaultFunc run once per kept item; the shorter
            // constructor passes functions that always return false.
            Items = ExcludeOrSortExcludedItems(items, userSettings).Select(x => new SelectableItemViewModel<T>(x, hasChildrenFunc.Invoke(x), showChildrenByDefaultFunc.Invoke(x))).ToArray();
            Items.ForEach(b => b.PropertyChanged += OnItemChanged);
        }

        private static T[] ExcludeOrSortExcludedItems(T[] items, IUserSettings userSettings)
        {
            if (userSettings.HideExcludedItems)
            {
                // With hiding on, an item flagged by either exclusion is dropped entirely, so it
                // never appears in Items.
                return items.Where(x => !x.IsExcluded && !x.IsTradingPartnerExcluded).ToArray();
            }
            
            // Example: items flagged (trading partner excluded, excluded) as (true,false),
            // (false,true), (false,false) come out as (false,false), (false,true), (true,false),
            // because false sorts before true. OrderBy keeps the input order among equal items.
            return items.OrderBy(x => x.IsTradingPartnerExcluded).ThenBy(x => x.IsExcluded).ToArray();
        }

        ~SelectionViewModel()
        {
            // Items is still null if the constructor threw before assigning it.
            if (Items != null)
            {
                Items.ForEach(b => b.PropertyChanged -= OnItemChanged);
            }
        }

        public ICommand RefreshCommand { get; private set; }

        public string HeaderText { get; private set; }
        public string ButtonText { get; private set; }
        public SelectableItemViewModel<T>[] Items { get; private set; }
        public bool HasItems { get { return Items.Any(); } }
        public bool HasValidItems { get { return Items.Any(x => x.IsValid); } }

        public bool AllItemsSelected
        {
            // All returns true on an empty set, so the Any check makes the result false when no
            // valid, non-excluded item exists.
            get { return Items.Where(b => b.IsValid && !b.IsExcluded).All(b => b.Selected) && Items.Any(b => b.IsValid && !b.IsExcluded); }
            set { Items.Where(b => b.IsValid && !b.IsExcluded).ForEach(b => b.Selected = value); }
        }

        public bool HideExcludedItems
        {
            get { return _userSettings.HideExcludedItems; }
            set
            {
                if (_userSettings.HideExcludedItems != value)
                {
                    SaveExcludedItems();
                    _userSettings.HideExcludedItems = value;
                    // The new setting is persisted before OnRefresh saves the flags again and ends
                    // the page with a Refresh status.
                    _userSettings.SaveAttempt();

                    OnRefresh();
                }
            }
        }

        protected override bool CanComplete()
        {
            return true;
        }

        protected override T[] OnComplete()
        {
            SaveExcludedItems();
            // Selected items come back in display order, that is, after any hiding or sorting.
            return Items.Where(x => x.Selected).Select(x=> x.Item).ToArray();
        }

        protected override T[] OnCancel()
        {
            // Cancelling returns no items and saves no exclusion flags.
            return new T[0];
        }

        protected virtual void OnItemChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(() => this.AllItemsSelected);
        }

        protected void OnRefresh()
        {
            SaveExcludedItems();
            // TrySetResult leaves an already finished task untouched, so only the first refresh
            // per view model instance ends it.
            TaskCompletionSource.TrySetResult(new WorkflowResult<T[]>(WorkflowStatus.Refresh, new T[0]));
        }

        private void SaveExcludedItems()
        {
            _documentExclusionService.SaveExcludedDocuments(Items.Select(x => (IExcludableDocument)x.Item).ToArray());
        }
    }
}
