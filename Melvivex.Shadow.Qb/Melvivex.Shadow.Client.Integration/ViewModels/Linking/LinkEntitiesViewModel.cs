/*
 * Shows a page for pairing each unlinked entity with one of the available assigned entities, or
 * marking it to be added as new, and returns the chosen pairs when the workflow completes. The
 * main constructor wraps the available entities as dropdown options with two entity-less entries
 * in front. It then builds one row view model per unlinked entity, giving each a callback that
 * lists its options and a validator. Row property changes feed back into an auto-assign pass once
 * every real option is taken. The finish rules depend on the allowAdd and requireSelection flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Core.Extensions;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.ViewModels.Linking
{
    public class LinkEntitiesViewModel<TUnlinked, TAssigned> : AsyncViewModel<IEnumerable<Integration.Linking.EntityLink<TUnlinked, TAssigned>>>
        where TUnlinked : Shadow.Domain.Sync.IUnlinkedEntity
        where TAssigned : class, Shadow.Domain.Sync.IUnlinkedEntity
    {
        public LinkEntitiesViewModel(Workflow.IWorkflowManager workflowManager, ILogManager logManager)
            : base(workflowManager, logManager)
        {
            // The parameterless-data constructor is only usable by a designer; at run time it
            // throws.
            if(!GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic)
                throw new NotSupportedException();
        }

        public LinkEntitiesViewModel(
            string headerText,
            string pageCopy,
            string completeCommandCopy,
            string addCopy,
            string unlinkedHeader,
            string availableHeader,
            IEnumerable<TUnlinked> unlinkedEntities,
            IEnumerable<TAssigned> availableEntities,
            Workflow.IWorkflowManager workflowManager,
            FluentValidation.IValidator<Shadow.Domain.Sync.AddEntityRequest> addEntityRequestValidator,
            ILogManager logManager,
            bool allowAdd = true,
            bool requireSelection = true,
            bool defaultToAdd = true)
            : base(workflowManager, logManager)
        {
            _autoAddInProgress = false;
            _addCopy = addCopy;

            // Both entries carry a null Entity, which is how later code tells them apart from real
            // options.
            _pleaseSelect = new AvailableUnlinkedEntityViewModel<TAssigned>("Please Select", default(TAssigned));
            AddToTarget = new AvailableUnlinkedEntityViewModel<TAssigned>(_addCopy, default(TAssigned));
            _availableEntites = availableEntities.OrderBy(e => e.DisplayName).Select(e => new AvailableUnlinkedEntityViewModel<TAssigned>(e.DisplayName, e)).ToList();
            _availableEntites.Insert(0, _pleaseSelect);
            // The list order is Please Select, then the add entry when allowed, then real entities
            // sorted by display name.
            if(allowAdd) _availableEntites.Insert(1, AddToTarget);

            UnlinkedEntities = unlinkedEntities.Select(e => new LinkEntityViewModel<TUnlinked, TAssigned>(e, GetAvailableEntities,
                _pleaseSelect, entityLink =>
                {
                    // A row with no choice is treated as Please Select.
                    if(entityLink.AssignedEntity == null)
                        entityLink.AssignedEntity = _pleaseSelect;
                    // Only rows marked for adding are validated; every other choice yields an
                    // empty, valid result.
                    if(entityLink.AssignedEntity != AddToTarget || entityLink.AssignedEntity == _pleaseSelect)
                        return new FluentValidation.Results.ValidationResult();

                    // The request pairs this row's entity with every other row currently marked
                    // for adding.
                    return addEntityRequestValidator.Validate(new Shadow.Domain.Sync.AddEntityRequest
                        {
                            NewEntity = entityLink.UnlinkedEntity, 
                            AddedEntities = UnlinkedEntities.Where(u => u.AssignedEntity == AddToTarget && u != entityLink).Select(u => (Shadow.Domain.Sync.IUnlinkedEntity)u.UnlinkedEntity)
                        });
                })).ToList();
            UnlinkedEntities.ForEach(linkingViewModel => linkingViewModel.AutoAssign(_defaultToAdd));
            // Subscribing after the initial auto-assign keeps these calls from reaching
            // OnPropertyChanged.
            UnlinkedEntities.ForEach(linkingViewModel => linkingViewModel.PropertyChanged += OnPropertyChanged);
            

            HeaderText = headerText;
            PageCopy = pageCopy;
            CompleteCommandCopy = completeCommandCopy;
            UnlinkedHeader = unlinkedHeader;
            AvailableHeader = availableHeader;

            _allowAdd = allowAdd;
            _requireSelection = requireSelection;
            _defaultToAdd = defaultToAdd;

            // Runs after the flags are stored, so rows still on Please Select are auto-assigned
            // with the configured default.
            AutoAdd();
        }

        ~LinkEntitiesViewModel()
        {
            UnlinkedEntities.ForEach(linkingViewModel => linkingViewModel.PropertyChanged -= OnPropertyChanged);
        }

        protected AvailableUnlinkedEntityViewModel<TAssigned> AddToTarget { get; private set; }
        public string HeaderText { get; private set; }
        public string PageCopy { get; private set; }
        public string CompleteCommandCopy { get; private set; }
        public string UnlinkedHeader { get; private set; }
        public string AvailableHeader { get; private set; }
        public IEnumerable<LinkEntityViewModel<TUnlinked, TAssigned>> UnlinkedEntities { get; private set; }

        protected override bool CanComplete()
        {
            // Without required selection, every row only has to pass validation, even if it is
            // still on Please Select.
            if(!_requireSelection)
                return UnlinkedEntities.All(u => u.IsValid);

            // With adding allowed every row needs a valid choice; without it one valid choice is
            // enough. For example, three rows with adding off, one validly linked and two on
            // Please Select, can complete.
            return _allowAdd
                ? UnlinkedEntities.All(u => u.AssignedEntity != _pleaseSelect && u.IsValid)
                : UnlinkedEntities.Any(u => u.AssignedEntity != _pleaseSelect && u.IsValid);
        }

        protected override IEnumerable<Integration.Linking.EntityLink<TUnlinked, TAssigned>> OnComplete()
        {
            foreach(var linkingViewModel in UnlinkedEntities)
            {
                // A row marked for adding becomes New, a row with a real entity becomes Link, and
                // Please Select becomes None.
                if(linkingViewModel.AssignedEntity == AddToTarget) linkingViewModel.UnlinkedEntity.LinkStatus = Shadow.Domain.Sync.LinkStatus.New;
                else if(linkingViewModel.AssignedEntity.Entity != null) linkingViewModel.UnlinkedEntity.LinkStatus = Shadow.Domain.Sync.LinkStatus.Link;
                else linkingViewModel.UnlinkedEntity.LinkStatus = Shadow.Domain.Sync.LinkStatus.None;
            }

            // The pairs are produced lazily; add and Please Select rows are paired with a null
            // entity.
            return UnlinkedEntities.Select(x => new Integration.Linking.EntityLink<TUnlinked, TAssigned>(x.UnlinkedEntity, x.AssignedEntity.Entity));
        }

        protected override IEnumerable<Integration.Linking.EntityLink<TUnlinked, TAssigned>> OnCancel()
        {
            return Enumerable.Empty<Integration.Linking.EntityLink<TUnlinked, TAssigned>>();
        }

        private IEnumerable<AvailableUnlinkedEntityViewModel<TAssigned>> GetAvailableEntities(LinkEntityViewModel<TUnlinked, TAssigned> unlinked)
        {
            // Entity-less entries are always offered; a real entity is offered only to the row
            // holding it or if no row holds it, so each one goes to at most one row.
            var availableEntitiesForUnlinkedEntity = _availableEntites.Where(
                a => a.Entity == null || unlinked.AssignedEntity == a || !UnlinkedEntities.Any(u => u.AssignedEntity == a))
                .ToList();

            // When every real entity is taken by other rows and adding is allowed, the list is
            // just Please Select and add. With selection required, only the add entry is offered.
            if(_requireSelection && availableEntitiesForUnlinkedEntity.Count == 2
                && availableEntitiesForUnlinkedEntity[0] == _pleaseSelect
                && availableEntitiesForUnlinkedEntity[1] == AddToTarget)
            {
                availableEntitiesForUnlinkedEntity = new List<AvailableUnlinkedEntityViewModel<TAssigned>> { AddToTarget };
            }

            return availableEntitiesForUnlinkedEntity;
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var allAvailableEntitiesAreAssigned = AllAvailableEntitiesAreAssigned(e);
            // Once no real entity is left, rows still on Please Select are auto-assigned.
            if(allAvailableEntitiesAreAssigned) AutoAdd();
        }

        private bool AllAvailableEntitiesAreAssigned(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(!_allowAdd) return false;
            // With no real entities at all there is nothing to run out of, so auto-adding is not
            // triggered here.
            if(!_availableEntites.Any(ae => ae.Entity != null)) return false;
            // The in-progress check stops assignments made by AutoAdd from starting another
            // AutoAdd.
            return !_autoAddInProgress && e.PropertyName == "AssignedEntity"
                && _availableEntites.Count(a => a.Entity != null && UnlinkedEntities.All(u => u.AssignedEntity != a)) == 0;
        }

        private void AutoAdd()
        {
            try
            {
                _autoAddInProgress = true;
                // The snapshot keeps the filter from being re-run while AutoAssign changes the
                // rows.
                UnlinkedEntities.Where(e => e.AssignedEntity == _pleaseSelect).ToList().ForEach(x => x.AutoAssign(_defaultToAdd));
            }
            finally
            {
                // Cleared in finally so that a failing AutoAssign does not leave the handler
                // blocked for good.
                _autoAddInProgress = false;
            }
        }

        private readonly bool _allowAdd;
        private readonly bool _requireSelection;
        private readonly bool _defaultToAdd;
        private readonly AvailableUnlinkedEntityViewModel<TAssigned> _pleaseSelect;
        private readonly List<AvailableUnlinkedEntityViewModel<TAssigned>> _availableEntites;
        private readonly string _addCopy;
        /// <summary>
        /// Set only for the length of an AutoAdd pass.
        /// </summary>
        private bool _autoAddInProgress;
    }
}
