/*
 * Holds a customer record tied to a sync request and maps it to a table through a composite key.
 * Email text is normalised by GPStringHelper.SplitEmailAddress on every assignment. NHibernate's
 * default access goes through the property, so rows loaded from the database pass through that
 * same normalisation. The CSV exporter writes the email under the header EmailAddress. CreatedDate
 * and the inherited ModifiedDate are filled in by the database, not by this class.
 */
using System;
using FluentNHibernate.Mapping;
using Melvivex.Shadow.Dynamics.Utilities;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.Domain
{
    /// <summary>
    /// Customer row staged for sync; the key is Id plus RefId, and Equals and GetHashCode use
    /// both.
    /// </summary>
    public class GPCustomer : ErpDomainBase
    {
        /// <summary>
        /// Holds the value returned by SplitEmailAddress, never the raw input.
        /// </summary>
        private string _emailAddressToParse;

        public virtual int Id { get; set; }
        public virtual int SyncRequestId { get; set; }
        public virtual string RefId { get; set; }
        public virtual string Name { get; set; }
        public virtual string StatementName { get; set; }
        public virtual string FirstName { get; set; }
        public virtual string LastName { get; set; }
        public virtual string FullContactName { get; set; }
        public virtual string AddressLine1 { get; set; }
        public virtual string AddressLine2 { get; set; }
        public virtual string AddressLine3 { get; set; }
        public virtual string AddressLine4 { get; set; }
        public virtual string City { get; set; }
        public virtual string StateProvince { get; set; }
        public virtual string PostalCode { get; set; }
        public virtual string Country { get; set; }

        /// <summary>
        /// The attribute renames the CSV column, so exported files show EmailAddress and not the
        /// property name.
        /// </summary>
        [ExportToCsvName(CsvHeaderName = "EmailAddress")]
        public virtual string EmailAddressToParse
        {
            get
            {
                return _emailAddressToParse;
            }
            set
            {
                _emailAddressToParse = GPStringHelper.SplitEmailAddress(value);
            }
        }

        public virtual string Phone1 { get; set; }

        /// <summary>
        /// Stored as a byte flag, not a bool, and read back as a number.
        /// </summary>
        public virtual byte IsBlocked { get; set; }

        public virtual string ParentCustomerId { get; set; }

        public virtual DateTime CreatedDate { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj is GPCustomer)
            {
                var compareTo = obj as GPCustomer;
                // Compares only the key parts, so two rows with the same Id and RefId are equal
                // even when their other fields differ.
                return Id == compareTo.Id && RefId == compareTo.RefId;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // unchecked lets Id * 397 wrap around on overflow. A null RefId adds 0, so Id 2 with a
            // null RefId hashes to 794.
            unchecked { return (Id * 397) ^ (RefId != null ? RefId.GetHashCode() : 0); }
        }

        /// <summary>
        /// The mapping is nested in the entity and sets no Table or Schema, so the table name comes
        /// from the configured conventions.
        /// </summary>
        public class GPCustomerMap : ClassMap<GPCustomer>
        {
            public GPCustomerMap()
            {
                // These key columns must stay the same as the two fields compared in Equals.
                CompositeId()
                   .KeyProperty(x => x.Id)
                   .KeyProperty(x => x.RefId);

                Map(x => x.SyncRequestId);
                Map(x => x.Name);
                Map(x => x.StatementName);
                Map(x => x.FirstName);
                Map(x => x.LastName);
                Map(x => x.FullContactName);
                Map(x => x.AddressLine1);
                Map(x => x.AddressLine2);
                Map(x => x.AddressLine3);
                Map(x => x.AddressLine4);
                Map(x => x.City);
                Map(x => x.StateProvince);
                Map(x => x.PostalCode);
                Map(x => x.Country);
                Map(x => x.Phone1);
                Map(x => x.EmailAddressToParse);
                Map(x => x.IsBlocked);
                Map(x => x.ParentCustomerId);
                // Generated.Always leaves these columns out of INSERT and UPDATE and re-reads them
                // afterwards. ModifiedDate comes from ErpDomainBase.
                Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
                Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
            }
        }
    }
}
