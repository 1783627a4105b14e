namespace Melvivex.Shadow.Edge.DataAccess
{
    using System.Dynamic;
    
    /// <summary>
    /// Base of every mapped entity. Id is virtual so NHibernate proxies can override it.
    /// </summary>
    public abstract class EntityBase
    {
        public virtual int Id { get; set; }

        /// <summary>
        /// Gets a dictionary containing information about this entity for telemetry purposes,
        /// while protecting any sensitive information. Override to customize the dictionary's contents
        /// </summary>
        public virtual ExpandoObject TelemetryInformation
        {
            get
            {
                // Returns a new empty table on each read, so an override can add fields to it
                // without affecting other entities.
                return new ExpandoObject();
            }
        }
    }
}
