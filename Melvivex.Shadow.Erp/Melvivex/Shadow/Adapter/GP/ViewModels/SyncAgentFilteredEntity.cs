/*
 * Adapts a FilteredEntity for data binding by passing each property read and write straight
 * through to the wrapped object. It raises PropertyChanged only when a value actually changes. An
 * instance built from an entity listens to its own PropertyChanged, so changing SyncEnabled copies
 * the new value into SyncDocumentsEnabled. Equality and cloning work on the same wrapped entity,
 * and the clone gets its own listener through the constructor.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Melvivex.Extensions;
using GalaSoft.MvvmLight;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.DataContract;

namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public class SyncAgentFilteredEntity : ObservableObject, 
        IEquatable<SyncAgentFilteredEntity>
    {
        /// <summary>
        /// This constructor leaves FilteredEntity null and attaches no handler. FilteredEntity must
        /// be assigned before any property is read, and even then SyncEnabled will not cascade into
        /// SyncDocumentsEnabled.
        /// </summary>
        public SyncAgentFilteredEntity()
        {
        }

        public SyncAgentFilteredEntity(FilteredEntity entity)
        {
            FilteredEntity = entity;
            // The self-subscription is what links the two sync flags; see
            // HandleSyncEnabledChanged.
            PropertyChanged += HandleSyncEnabledChanged;
        }

        public string Id
        {
            get { return FilteredEntity.Id; }
        }

        public string Name
        {
            get { return FilteredEntity.Name; }
        }

        public string Email
        {
            get { return FilteredEntity.Email; }
            set
            {
                // The equality guard skips writes that change nothing, so bound controls get no
                // redundant notifications.
                if (FilteredEntity.Email != value)
                {
                    FilteredEntity.Email = value;
                    RaisePropertyChanged(()=>Email);
                }
            }
        }

        public FilteredEntity FilteredEntity { get; set; }

        public bool SyncDocumentsEnabled
        {
            get { return FilteredEntity.SyncDocumentsEnabled; }
            set
            {
                if (FilteredEntity.SyncDocumentsEnabled != value)
                {
                    FilteredEntity.SyncDocumentsEnabled = value;
                    RaisePropertyChanged(()=>SyncDocumentsEnabled);
                }
            }
        }

        public bool SyncEnabled
        {
            get { return FilteredEntity.SyncEnabled; }
            set
            {
                if (FilteredEntity.SyncEnabled != value)
                {
                    FilteredEntity.SyncEnabled = value;
                    RaisePropertyChanged(()=> SyncEnabled);
                }
            }
        }

        /// <summary>
        /// Only the two sync flags are compared, so wrappers around different entities (different
        /// Id, Name or Email) with matching flags are equal. The argument must not be null.
        /// </summary>
        public bool Equals(SyncAgentFilteredEntity other)
        {
            other.RequireNotNull("other");
            return SyncEnabled == other.SyncEnabled
                   && SyncDocumentsEnabled == other.SyncDocumentsEnabled;
        }

        public SyncAgentFilteredEntity Clone()
        {
            // Copies the wrapped entity through its own Clone. Because the copy goes through the
            // entity constructor, it gets a fresh SyncEnabled handler and shares no subscription
            // with this instance.
            return new SyncAgentFilteredEntity((FilteredEntity) FilteredEntity.Clone());
        }

        private static string GetPropertyName(Expression<Func<object>> expression)
        {
            return expression.GetPropertyFromExpression();
        }

        private void HandleSyncEnabledChanged(object sender, PropertyChangedEventArgs e)
        {
            // The expected name comes from the SyncEnabled property expression rather than a
            // literal string.
            if (e.PropertyName.Equals(GetPropertyName(() => SyncEnabled)))
            {
                // Turning SyncEnabled from false to true also sets SyncDocumentsEnabled to true.
                // That write raises a SyncDocumentsEnabled notification, which fails the name
                // check above, so there is no loop. SyncDocumentsEnabled can later be changed
                // alone without touching SyncEnabled.
                SyncDocumentsEnabled = SyncEnabled;
            }
        }
    }
}
