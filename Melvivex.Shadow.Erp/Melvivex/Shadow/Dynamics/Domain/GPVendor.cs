using FluentNHibernate.Mapping;
using Melvivex.Shadow.Dynamics.Utilities;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.Domain
{
    /// <summary>
    /// Vendor table projection.
    /// </summary>
    public class GPVendor : ErpDomainBase
    {
        /// <summary>
        /// VENDORID in Dynamics GP
        /// </summary>
        public virtual int Id { get; set; }

        /// <summary>
        /// Id associated with the downstream sync request (PPTQ).
        /// </summary>
        public virtual int SyncRequestId { get; set; }

        /// <summary>
        /// Vendor reference id
        /// </summary>
        public virtual string RefId { get; set; }

        /// <summary>
        /// Vendor Name
        /// </summary>
        public virtual string Name { get; set; }
        /// <summary>
        /// PRINTCHEKAS in Dynamics GP
        /// </summary>
        public virtual string PrintOnCheckAs { get; set; }
        /// <summary>
        /// ADDRESS1 in Dynamics GP
        /// </summary>
        public virtual string AddressLine1 { get; set; }
        /// <summary>
        /// ADDRESS2 in Dynamics GP
        /// </summary>
        public virtual string AddressLine2 { get; set; }
        /// <summary>
        /// ADDRESS3 in Dynamics GP
        /// </summary>
        public virtual string AddressLine3 { get; set; }
        /// <summary>
        /// ADDRESS4 in Dynamics GP
        /// </summary>
        public virtual string AddressLine4 { get; set; }
        /// <summary>
        /// CITY in Dynamics GP
        /// </summary>
        public virtual string City { get; set; }
        /// <summary>
        /// STATE in Dynamics GP
        /// </summary>
        public virtual string StateProvince { get; set; }
        /// <summary>
        /// ZIPCODE in Dynamics GP
        /// </summary>
        public virtual string PostalCode { get; set; }
        /// <summary>
        /// COUNTRY in Dynamics GP
        /// </summary>
        public virtual string Country { get; set; }
        /// <summary>
        /// VNDCNTCT parsed single contact first name. (front part of contact name processing)
        /// </summary>
        public virtual string FirstName { get; set; }
        /// <summary>
        /// VNDCNTCT parsed single contact last name. (end part of contact name processing)
        /// </summary>
        public virtual string LastName { get; set; }
        /// <summary>
        /// VNDCNTCT retrieved from Dynamics GP as a whole.
        /// </summary>
        public virtual string FullContactName { get; set; }
        /// <summary>
        /// PHONE1 in Dynamics GP
        /// </summary>
        public virtual string PhoneNumber1 { get; set; }
        /// <summary>
        /// INET1 in Dynamics GP
        /// </summary>
        [ExportToCsvName(CsvHeaderName = "EmailAddress")]
        public virtual string EmailAddressToParse
        {
            get { return _emailAddressToParse; }
            set
            {
                // The stored value is always the result of SplitEmailAddress, never the raw input,
                // so reading the property back after NHibernate hydrates it or a caller assigns it
                // yields the split form.
                _emailAddressToParse = GPStringHelper.SplitEmailAddress(value);
            }
        }
        private string _emailAddressToParse;

        /// <summary>
        /// VENDSTTS in Dynamics GP
        /// </summary>
        public virtual byte IsBlocked { get; set; }
        /// <summary>
        /// VENDOR CREATE DATE in Dynamics GP
        /// </summary>
        public virtual System.DateTime CreatedDate { get; set; }
      
        /// <summary>
        /// Equality uses Id and RefId, on which the mapping keys rows together.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (obj is GPVendor)
            {
                var that = obj as GPVendor;
                return this.Id == that.Id && this.RefId == that.RefId;
            }
            return false;
        }

        /// <summary>
        /// Consistent with Equals, the hash combines Id and RefId, so neither may change while the
        /// object sits in a hash set or dictionary.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked { return (this.Id * 397) ^ (this.RefId != null ? this.RefId.GetHashCode() : 0); }
        }

        /// <summary>
        /// The NHibernate Mapping Class for GPVendor
        /// </summary>
        public class GPVendorMap : ClassMap<GPVendor>
        {
            public GPVendorMap()
            {
                // NHibernate needs the composite key pair to identify a row; both Id and RefId
                // must be set before saving or loading by key.
                this.CompositeId()
                    .KeyProperty(x => x.Id)
                    .KeyProperty(x => x.RefId);
                this.Map(x => x.SyncRequestId);
                this.Map(x => x.Name);
                this.Map(x => x.PrintOnCheckAs);
                this.Map(x => x.AddressLine1);
                this.Map(x => x.AddressLine2);
                this.Map(x => x.AddressLine3);
                this.Map(x => x.AddressLine4);
                this.Map(x => x.City);
                this.Map(x => x.StateProvince);
                this.Map(x => x.PostalCode);
                this.Map(x => x.Country);
                this.Map(x => x.FirstName);
                this.Map(x => x.LastName);
                this.Map(x => x.FullContactName);
                this.Map(x => x.PhoneNumber1);
                // Persisting this property writes the split value, since the setter has already
                // transformed it.
                this.Map(x => x.EmailAddressToParse);
                this.Map(x => x.IsBlocked);

                // Generated.Always makes NHibernate read these dates back from the database after
                // insert and update, so values set in code are not what ends up stored.
                this.Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
                this.Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
            }
        }
    }
}
