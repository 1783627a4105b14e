/*
 * Pairs one unlinked entity with a selection from a list of candidate entities, as a bound
 * drop-down would need. A supplied function builds the candidate list on demand, both when
 * DropDownOpenedCommand runs and at the start of AutoAssign, so the list stays null until one of
 * those happens. Setting AssignedEntity runs the supplied validator against this instance and
 * raises change notifications for validity, the error text, the selection and IsLinked. AutoAssign
 * prefers a candidate matching by ClientReferenceId, then by DisplayName, and otherwise picks one
 * by its position in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Integration.ViewModels.Linking
{
    public class LinkEntityViewModel<TUnlinked, TAssigned> : ObservableObject
        where TUnlinked : IUnlinkedEntity
        where TAssigned : class, IUnlinkedEntity
    {
        /// <summary>
        /// Receives this view model and returns the current candidates, and is called again on
        /// every refresh.
        /// </summary>
        private readonly Func<LinkEntityViewModel<TUnlinked, TAssigned>, IEnumerable<AvailableUnlinkedEntityViewModel<TAssigned>>> _availableEntityFunc;
        /// <summary>
        /// Placeholder entry, and while it is the selection IsLinked is false.
        /// </summary>
        private readonly AvailableUnlinkedEntityViewModel<TAssigned> _pleaseSelect;
        private readonly Func<LinkEntityViewModel<TUnlinked, TAssigned>, ValidationResult> _linkValidator;

        private IEnumerable<AvailableUnlinkedEntityViewModel<TAssigned>> _availableEntities;
        private AvailableUnlinkedEntityViewModel<TAssigned> _assignedEntity;

        public LinkEntityViewModel(
            TUnlinked unlinkedEntity,
            Func<LinkEntityViewModel<TUnlinked, TAssigned>, IEnumerable<AvailableUnlinkedEntityViewModel<TAssigned>>> availableEntityFunc,
            AvailableUnlinkedEntityViewModel<TAssigned> pleaseSelect,
            Func<LinkEntityViewModel<TUnlinked, TAssigned>, ValidationResult> linkValidator)
        {
            unlinkedEntity.RequireNotNull("unlinkedEntity");
            availableEntityFunc.RequireNotNull("availableEntityFunc");
            pleaseSelect.RequireNotNull("pleaseSelect");

            UnlinkedEntity = unlinkedEntity;
            _availableEntityFunc = availableEntityFunc;
            _pleaseSelect = pleaseSelect;
            _linkValidator = linkValidator;
            // Starts true because Validate has not run yet, and the first AssignedEntity
            // assignment replaces it.
            IsValid = true;
            DropDownOpenedCommand = new RelayCommand(UpdateAvailableEntities);
        }

        public ICommand DropDownOpenedCommand { get; private set; }

        public TUnlinked UnlinkedEntity { get; private set; }

        public IEnumerable<AvailableUnlinkedEntityViewModel<TAssigned>> AvailableEntities
        {
            get
            {
                return _availableEntities;
            }
            set
            {
                _availableEntities = value;
                RaisePropertyChanged(() => AvailableEntities);
            }
        }

        public AvailableUnlinkedEntityViewModel<TAssigned> AssignedEntity
        {
            get
            {
                return _assignedEntity;
            }
            set
            {
                _assignedEntity = value;
                // Validate runs before the notifications so that IsLinked, which reads IsValid, is
                // reported with the new result.
                Validate();
                RaisePropertyChanged(() => AssignedEntity);
                RaisePropertyChanged(() => IsLinked);
            }
        }

        public bool IsLinked
        {
            // Requires a passed validation, a loaded candidate list and a selection other than the
            // placeholder.
            get { return IsValid && AvailableEntities != null && _assignedEntity != _pleaseSelect; }
        }

        public bool IsValid { get; private set; }

        public string ValidationErrorMessage { get; private set; }

        /// <summary>
        /// Refreshes the candidates and then selects a match. Failing a match, it takes the second
        /// entry when defaultToAdd is set and the list has exactly two entries, and otherwise the
        /// first. For example, with candidates A and B and no match, true picks B and false picks
        /// A, while with three candidates it picks A either way. An empty list makes First throw.
        /// </summary>
        public void AutoAssign(bool defaultToAdd)
        {
            UpdateAvailableEntities();

            AssignedEntity = MatchedEntity() ??
                             (defaultToAdd && AvailableEntities.Count() == 2
                                 ? AvailableEntities.Skip(1).First()
                                 : AvailableEntities.First());
        }

        /// <summary>
        /// Joins every error message with newlines, and with no errors the message becomes an empty
        /// string.
        /// </summary>
        private void Validate()
        {
            var validationResult = _linkValidator(this);

            IsValid = validationResult.IsValid;
            ValidationErrorMessage = string.Join(Environment.NewLine, validationResult.Errors.Select(e => e.ErrorMessage));
            RaisePropertyChanged(() => IsValid);
            RaisePropertyChanged(() => ValidationErrorMessage);
        }

        /// <summary>
        /// Tries an exact ClientReferenceId match first and only then an exact DisplayName match.
        /// Null or empty values on either side never match, and each pass returns the first hit in
        /// list order.
        /// </summary>
        private AvailableUnlinkedEntityViewModel<TAssigned> MatchedEntity()
        {
            return AvailableEntities.FirstOrDefault(e =>
                    e.Entity != null &&
                    !string.IsNullOrEmpty(e.Entity.ClientReferenceId) &&
                    UnlinkedEntity != null &&
                    !string.IsNullOrEmpty(UnlinkedEntity.ClientReferenceId) &&
                    UnlinkedEntity.ClientReferenceId == e.Entity.ClientReferenceId)
                ?? AvailableEntities.FirstOrDefault(e =>
                    e.Entity != null &&
                    !string.IsNullOrEmpty(e.Entity.DisplayName) &&
                    UnlinkedEntity != null &&
                    !string.IsNullOrEmpty(UnlinkedEntity.DisplayName) &&
                    UnlinkedEntity.DisplayName == e.Entity.DisplayName);
        }

        /// <summary>
        /// Assigns through the property so that its change notification lets a bound drop-down
        /// reload.
        /// </summary>
        private void UpdateAvailableEntities()
        {
            AvailableEntities = _availableEntityFunc(this);
        }
    }
}
