/*
 * Base view model for editing sync exclusions on one kind of trading partner. It holds the entity
 * array whose IsSyncExcluded flags the view edits, and it returns that same array on both complete
 * and cancel, so the caller decides from the status alone whether to persist.
 */
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.FilterEntities.ViewModels
{
    public abstract class FilterSelectionViewModel<T> : AsyncViewModel<T[]> where T : TradingPartner
    {
        private T[] _entities;

        protected FilterSelectionViewModel(IWorkflowManager workflowManager, ILogManager logManager, T[] entities)
            : base(workflowManager, logManager)
        {
            _entities = entities;
        }

        /// <summary>
        /// Change notification fires only when a different array reference is assigned; changing
        /// flags inside the same array raises nothing here.
        /// </summary>
        public T[] Entities
        {
            get { return _entities; }
            set
            {
                if (_entities != value)
                {
                    _entities = value;
                    RaisePropertyChanged(() => Entities);
                }
            }
        }

        /// <summary>
        /// Subclasses supply the header and name-column text shown by the view.
        /// </summary>
        public abstract string HeaderText { get; }
        public abstract string NameColumnHeaderText { get; }

        protected override bool CanComplete()
        {
            return true;
        }

        /// <summary>
        /// The array comes back with any flags the view has changed.
        /// </summary>
        protected override T[] OnComplete()
        {
            return _entities;
        }

        /// <summary>
        /// Cancel also returns the edited array; FilterEntitiesController ignores it unless the
        /// status is Complete.
        /// </summary>
        protected override T[] OnCancel()
        {
            return _entities;
        }
    }
}
