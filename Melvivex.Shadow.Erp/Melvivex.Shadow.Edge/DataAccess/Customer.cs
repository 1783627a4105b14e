namespace Melvivex.Shadow.Edge.DataAccess
{
    using System.Dynamic;
    using FluentNHibernate.Mapping;

    /// <summary>
    /// Customer entity representation.
    /// </summary>
    public class Customer : ImportEntityBase
    {
        /// <summary>
        /// Map for the customer entity.
        /// </summary>
        public class CustomerMap : ClassMap<Customer>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="CustomerMap"/> class.
            /// </summary>
            public CustomerMap()
            {
                // The TableMap is keyed by the logical name "OUTBOUNDCUSTOMER", so entries in
                // tablemap.xml must use that name; MapTable then applies any rename and the
                // configured prefix.
                var map = new TableMap("OUTBOUNDCUSTOMER");
                // TableName is static and is set only when this map is constructed, so it stays
                // null until NHibernate builds the mappings.
                TableName = map.MapTable();
                Table(TableName);

                // The id comes from a database identity column, so the table must generate it on
                // insert.
                Id(x => x.Id, map.MapColumn("Id")).GeneratedBy.Identity();
                // Each column name goes through MapColumn, which returns the name unchanged unless
                // tablemap.xml renames it for this table.
                Map(x => x.OrganizationId, map.MapColumn("OrganizationId"));
                Map(x => x.RefId, map.MapColumn("RefId"));
                Map(x => x.CustomerCompanyName, map.MapColumn("CustomerCompanyName"));
                Map(x => x.AddressLine1, map.MapColumn("AddressLine1"));
                Map(x => x.AddressLine2, map.MapColumn("AddressLine2"));
                Map(x => x.AddressLine3, map.MapColumn("AddressLine3"));
                Map(x => x.AddressLine4, map.MapColumn("AddressLine4"));
                Map(x => x.AddressCity, map.MapColumn("AddressCity"));
                Map(x => x.AddressState, map.MapColumn("AddressState"));
                Map(x => x.AddressPostalCode, map.MapColumn("AddressPostalCode"));
                Map(x => x.AddressCountry, map.MapColumn("AddressCountry"));
                Map(x => x.ContactFirstName, map.MapColumn("ContactFirstName"));
                Map(x => x.ContactLastName, map.MapColumn("ContactLastName"));
                Map(x => x.ContactPhone, map.MapColumn("ContactPhone"));
                Map(x => x.ContactEmail, map.MapColumn("ContactEmail"));
                Map(x => x.SyncLogId, map.MapColumn("SyncLogId"));
                // The status is stored through the InboundSyncStatusType custom type, not
                // NHibernate's default enum mapping.
                Map(x => x.SyncProcessStatus, map.MapColumn("SyncProcessStatus")).CustomType<InboundSyncStatusType>();
                Map(x => x.SyncProcessStatusChangeDate, map.MapColumn("SyncProcessStatusChangeDate"));
            }

            /// <summary>
            /// Gets the specific table name (sometimes with table prefix, if effect) this entity is mapped to.
            /// </summary>
            public static string TableName { get; private set; }
        }

        /// <summary>
        /// Gets or sets the company name in Vendor's Account Receivables system.
        /// </summary>
        public virtual string CustomerCompanyName { get; set; }

        /// <summary>
        /// Gets or sets the first (typically Address 1) address line associated with this customer.
        /// </summary>
        public virtual string AddressLine1 { get; set; }

        /// <summary>
        /// Gets or sets the second (typically Address 2) address line associated with this customer.
        /// </summary>
        public virtual string AddressLine2 { get; set; }

        /// <summary>
        /// Gets or sets the third (typically Address 3) address line associated with this customer.
        /// </summary>
        public virtual string AddressLine3 { get; set; }

        /// <summary>
        /// Gets or sets the fourth (typically Address 4) address line associated with this customer.
        /// </summary>
        public virtual string AddressLine4 { get; set; }

        /// <summary>
        /// Gets or sets the city associated with this customer.
        /// </summary>
        public virtual string AddressCity { get; set; }

        /// <summary>
        /// Gets or sets the state associated with this customer.
        /// </summary>
        public virtual string AddressState { get; set; }

        /// <summary>
        /// Gets or sets the postal code associated with this customer.
        /// </summary>
        public virtual string AddressPostalCode { get; set; }

        /// <summary>
        /// Gets or sets the country associated with this customer.
        /// </summary>
        public virtual string AddressCountry { get; set; }

        /// <summary>
        /// Gets or sets the first name of the customer's main contact.
        /// </summary>
        public virtual string ContactFirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name of the customer's main contact.
        /// </summary>
        public virtual string ContactLastName { get; set; }

        /// <summary>
        /// Gets or sets the full name of the customer's primary contact.
        /// </summary>
        public virtual string ContactName { get; set; }

        /// <summary>
        /// Gets or sets the phone of the customer's primary contact.
        /// </summary>
        public virtual string ContactPhone { get; set; }

        /// <summary>
        /// Gets or sets the email of the customer's primary contact.
        /// </summary>
        public virtual string ContactEmail { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this customer is blocked by Alliance when resolving Payables.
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
            // A new object is built on every read, so the values show the entity's state at that
            // moment.
            get
            {
                dynamic baseInfo = new ExpandoObject();
                baseInfo.ItemName = "Customer";
                baseInfo.Email = this.ContactEmail;
                baseInfo.CompanyName = this.CustomerCompanyName;
                baseInfo.IsBlocked = this.IsBlocked;
                // This comes from the static map property, so it is null if CustomerMap has not
                // been constructed yet.
                baseInfo.TableName = CustomerMap.TableName;
                // The base telemetry is nested under its own key, not merged, so names in the two
                // levels cannot collide.
                baseInfo.BaseInformation = base.TelemetryInformation;

                return baseInfo;
            }
        }
    }
}
