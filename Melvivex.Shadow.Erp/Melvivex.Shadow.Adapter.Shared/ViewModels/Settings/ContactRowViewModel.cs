/*
 * Exposes a TradingPartnerFilterSetting's fields as bindable properties that read and write the
 * entity directly. Setters return early when the value is unchanged. Id, Name and both sync flags
 * set IsDirty, so a caller can tell whether the entity was edited. Email, Company and the sync
 * flags raise PropertyChanged.
 */
using Melvivex.Shadow.Core.Shadow.DataContract;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels.Settings
{
    /// <summary>
    /// The view model backing the Contact Row screen.
    /// </summary>
    public class ContactRowViewModel : Melvivex.Shadow.CommonUI.ViewModels.ShadowViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the ContactRowViewModel class.
        /// </summary>
        public ContactRowViewModel(TradingPartnerFilterSetting filteredEntity)
        {
            // Every property goes straight to this entity, so edits land on the caller's object
            // and not on a copy.
            this.FilteredEntity = filteredEntity;
        }

        /// <summary>
        /// Set to true by the Id, Name, SyncEnabled and SyncDocumentsEnabled setters and never
        /// cleared here. It raises no change notification.
        /// </summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public string Id
        {
            get
            {
                return this.FilteredEntity.Id;
            }

            set
            {
                // Assigning the current value returns here, so a no-op edit does not mark the row
                // dirty.
                if (this.FilteredEntity.Id == value)
                {
                    return;
                }

                this.FilteredEntity.Id = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the Name
        /// </summary>
        public string Name
        {
            get
            {
                return this.FilteredEntity.Name;
            }

            set
            {
                if (this.FilteredEntity.Name == value)
                {
                    return;
                }

                this.FilteredEntity.Name = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the Email Address
        /// </summary>
        public string Email
        {
            get
            {
                return this.FilteredEntity.Email;
            }

            set
            {
                if (this.FilteredEntity.Email == value)
                {
                    return;
                }

                this.FilteredEntity.Email = value;
                // Email edits are announced to bindings but leave IsDirty as it is.
                this.RaisePropertyChanged(() => this.Email);
            }
        }

        /// <summary>
        /// Gets or sets the Company
        /// </summary>
        public string Company
        {
            get
            {
                return this.FilteredEntity.Company;
            }

            set
            {
                if (this.FilteredEntity.Company == value)
                {
                    return;
                }

                this.FilteredEntity.Company = value;
                // Like Email, a Company change notifies bindings without setting IsDirty.
                this.RaisePropertyChanged(() => this.Company);
            }
        }

        /// <summary>
        /// Gets or sets the SyncEnabled
        /// </summary>
        public bool SyncEnabled
        {
            get
            {
                return this.FilteredEntity.SyncEnabled;
            }

            set
            {
                if (this.FilteredEntity.SyncEnabled == value)
                {
                    return;
                }

                this.FilteredEntity.SyncEnabled = value;
                // Turning sync on or off also turns documents on or off, so the two flags always
                // match after this setter runs.
                this.FilteredEntity.DocumentsEnabled = value;
                this.IsDirty = true;
                this.RaisePropertyChanged(() => this.SyncEnabled);
                // DocumentsEnabled was changed through the entity and not through its own setter,
                // so bindings need this separate notification.
                this.RaisePropertyChanged(() => this.SyncDocumentsEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the SyncDocumentsEnabled
        /// </summary>
        public bool SyncDocumentsEnabled
        {
            get
            {
                return this.FilteredEntity.DocumentsEnabled;
            }

            set
            {
                if (this.FilteredEntity.DocumentsEnabled == value)
                {
                    return;
                }

                this.FilteredEntity.DocumentsEnabled = value;
                this.IsDirty = true;
                this.RaisePropertyChanged(() => this.SyncDocumentsEnabled);
            }
        }

        /// <summary>
        /// Gets the ContactId (Id + Company)
        /// </summary>
        public string FullId
        {
            get
            {
                // Id "C01" with Company "Co1" gives "C01+Co1". A null Company formats as empty,
                // which gives "C01+".
                return string.Format("{0}+{1}", this.Id, this.Company);
            }
        }

        /// <summary>
        /// Gets the underlying Filtered Account
        /// </summary>
        public TradingPartnerFilterSetting FilteredEntity { get; private set; }
    }
}
