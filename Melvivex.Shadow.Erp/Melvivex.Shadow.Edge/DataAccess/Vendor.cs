namespace Melvivex.Shadow.Edge.DataAccess
{
    using System.Dynamic;

    using FluentNHibernate.Mapping;

    using NHibernate.Type;

    using RalveVio.Contracts;

    /// <summary> 
    /// Edge vendor record.
    /// </summary>
    public class Vendor : ImportEntityBase
    {
        /// <summary>
        /// Edge Company / VendorName
        /// </summary>
        public virtual string VendorCompanyName { get; set; }

        /// <summary>
        /// Edge For Check Name
        /// </summary>
        public virtual string PrintOnCheckAs { get; set; }

        /// <summary>
        /// Edge Mailing Address: Address 1 
        /// </summary>
        public virtual string AddressLine1 { get; set; }

        /// <summary>
        /// Edge Mailing Address: Address 2
        /// </summary>
        public virtual string AddressLine2 { get; set; }

        /// <summary>
        /// Edge Mailing Address: Address 3
        /// </summary>
        public virtual string AddressLine3 { get; set; }

        /// <summary>
        /// Edge Mailing Address: Address 4
        /// </summary>
        public virtual string AddressLine4 { get; set; }

        /// <summary>
        /// Edge Mailing Address: City
        /// </summary>
        public virtual string AddressCity { get; set; }

        /// <summary>
        /// Edge Mailing Address: State
        /// </summary>
        public virtual string AddressState { get; set; }

        /// <summary>
        /// Edge Mailing Address: Postal Code
        /// </summary>
        public virtual string AddressPostalCode { get; set; }

        /// <summary>
        /// Edge Mailing Address: Country
        /// </summary>
        public virtual string AddressCountry { get; set; }

        /// <summary>
        /// Edge Contact: First Name
        /// </summary>
        public virtual string ContactFirstName { get; set; }

        /// <summary>
        /// Edge Contact: Last Name
        /// </summary>
        public virtual string ContactLastName { get; set; }

        /// <summary>
        /// Edge Contact: Name
        /// </summary>
        public virtual string ContactName { get; set; }

        /// <summary>
        /// Edge Contact: Phone
        /// </summary>
        public virtual string ContactPhone { get; set; }

        /// <summary>
        /// Edge Contact: Email 
        /// </summary>
        public virtual string ContactEmail { get; set; }

        /// <summary>
        /// Edge Will Not Be Paid.  True if the Vendor should not be paid.
        /// </summary>
        public virtual bool IsBlocked { get; set; }

        /// <summary>
        /// Gets the telemetry information.
        /// </summary>
        /// <value>
        /// The telemetry information.
        /// </value>
        public override ExpandoObject TelemetryInformation
        {
            get
            {
                // The getter builds a fresh object on each read, so changes to the returned object
                // never reach the entity.
                dynamic expando = new ExpandoObject();

                expando.ItemName = "Vendor";
                expando.Email = ContactEmail;
                expando.CompanyName = VendorCompanyName;
                expando.IsBlocked = IsBlocked;
                // Reads the table name cached by VendorMap's constructor, so it stays null until
                // NHibernate has built the mapping.
                expando.TableName = VendorMap.TableName;
                // The base entity's telemetry is nested under its own key rather than merged, so
                // its fields cannot overwrite the ones set above.
                expando.BaseInformation = base.TelemetryInformation;

                return expando;
            }
        }

        /// <summary>
        /// Vendor mapping to database.
        /// </summary>
        public class VendorMap : ClassMap<Vendor>
        {
            /// <summary>
            /// Maps Vendor onto the OUTBOUNDVENDOR table; TableMap resolves both the table name and
            /// each column name.
            /// </summary>
            public VendorMap()
            {
                var tableName = new TableMap("OUTBOUNDVENDOR");

                // Stored in the static property so telemetry can name the table without building
                // its own TableMap.
                TableName = tableName.MapTable();

                this.Table(TableName);

                this.Id(x => x.Id, tableName.MapColumn("Id")).GeneratedBy.Identity();

                this.Map(x => x.OrganizationId, tableName.MapColumn("OrganizationId"));
                this.Map(x => x.RefId, tableName.MapColumn("RefId"));
                this.Map(x => x.VendorCompanyName, tableName.MapColumn("VendorCompanyName"));
                this.Map(x => x.PrintOnCheckAs, tableName.MapColumn("PrintOnCheckAs"));
                this.Map(x => x.AddressLine1, tableName.MapColumn("AddressLine1"));
                this.Map(x => x.AddressLine2, tableName.MapColumn("AddressLine2"));
                this.Map(x => x.AddressLine3, tableName.MapColumn("AddressLine3"));
                this.Map(x => x.AddressLine4, tableName.MapColumn("AddressLine4"));
                this.Map(x => x.AddressCity, tableName.MapColumn("AddressCity"));
                this.Map(x => x.AddressState, tableName.MapColumn("AddressState"));
                this.Map(x => x.AddressPostalCode, tableName.MapColumn("AddressPostalCode"));
                this.Map(x => x.AddressCountry, tableName.MapColumn("AddressCountry"));
                this.Map(x => x.ContactFirstName, tableName.MapColumn("ContactFirstName"));
                this.Map(x => x.ContactLastName, tableName.MapColumn("ContactLastName"));
                this.Map(x => x.ContactPhone, tableName.MapColumn("ContactPhone"));
                this.Map(x => x.ContactEmail, tableName.MapColumn("ContactEmail"));
                // IsBlocked is stored as a yes/no flag rather than a native boolean column.
                this.Map(x => x.IsBlocked, tableName.MapColumn("IsBlocked")).CustomType<YesNoType>();
                this.Map(x => x.SyncLogId, tableName.MapColumn("SyncLogId"));
                // The sync status column goes through InboundSyncStatusType, so its stored values
                // must match what that type reads and writes.
                this.Map(x => x.SyncProcessStatus, tableName.MapColumn("SyncProcessStatus")).CustomType<InboundSyncStatusType>();
                this.Map(x => x.SyncProcessStatusChangeDate, tableName.MapColumn("SyncProcessStatusChangeDate"));
                this.Map(x => x.CreatedDate, tableName.MapColumn("CreatedDate"));
            }

            #region Public Properties

            /// <summary>
            /// Set once per map construction; every instance resolves the same name, so the last
            /// writer wins harmlessly.
            /// </summary>
            public static string TableName { get; private set; }

            #endregion
        }
    }
}
