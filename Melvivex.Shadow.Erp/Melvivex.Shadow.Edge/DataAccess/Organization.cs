namespace Melvivex.Shadow.Edge.DataAccess
{
    using FluentNHibernate.Mapping;

    /// <summary>
    ///  Links the B2BManager OrganizationId to the target system's AccountId AND Stores
    ///  this data set for synchronization
    /// </summary>
    public class Organization : EntityBase
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public virtual string Enabled { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public virtual string Name { get; set; }

        /// <summary>
        /// Gets or sets the melvivex account.
        /// </summary>
        /// <value>
        /// The melvivex account.
        /// </value>
        public virtual string MelvivexAccount { get; set; }

        #endregion Public Properties

        /// <summary>
        /// This property, not the string Enabled, is the one mapped to the Enabled column.
        /// </summary>
        public virtual bool IsEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Mapping file for Organization.   Observe NHibernate's documentation for Fluent
        ///     Nhibernate to view others.
        /// </summary>
        public class OrganizationMap : ClassMap<Organization>
        {
            public OrganizationMap()
            {
                var tableName = new TableMap("ORGANIZATION");

                this.Table(tableName.MapTable());

                this.Id(x => x.Id, tableName.MapColumn("Id")).GeneratedBy.Identity();

                this.Map(x => x.CreatedDate, tableName.MapColumn("CreatedDate"));
                // Mapped through the YesNo type by name, so the column holds a flag that converts
                // to this bool.
                this.Map(x => x.IsEnabled, tableName.MapColumn("Enabled")).CustomType("YesNo");
                this.Map(x => x.Name, tableName.MapColumn("OrganizationName"));
                this.Map(x => x.MelvivexAccount, tableName.MapColumn("MelvivexAccount"));
            }
        }
    }
}
