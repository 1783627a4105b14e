/*
 * Describes one entity chosen for syncing, with flags for syncing the entity and its documents,
 * and supports copying through Clone.
 */
namespace Melvivex.Shadow.DataContract
{
    using System;

    public class FilteredEntity : ICloneable
    {
        private string _email;

        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The getter and setter both map null to an empty string, so Email never reads as null.
        /// </summary>
        public string Email
        {
            get { return this._email ?? string.Empty; }

            set { this._email = value ?? string.Empty; }
        }

        public string EntityType { get; set; }

        public bool SyncEnabled { get; set; }

        public bool SyncDocumentsEnabled { get; set; }

        public object Clone()
        {
            // Clone is called on Id, Name and EntityType, so these must be non-null here; Email is
            // non-null because of its getter.
            return new FilteredEntity
            {
                Id = (string)Id.Clone(),
                Name = (string)Name.Clone(),
                Email = (string)Email.Clone(),
                EntityType = (string)EntityType.Clone(),
                SyncEnabled = SyncEnabled,
                SyncDocumentsEnabled = SyncDocumentsEnabled
            };
        }
    }
}
