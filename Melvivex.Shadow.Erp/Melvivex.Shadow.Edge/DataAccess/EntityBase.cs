using System;
using System.Runtime.Serialization;
using FluentNHibernate.Mapping;

using RalveVio.Telemetry;

namespace Melvivex.Shadow.Edge.DataAccess
{
    /// <summary>
    /// Base of every mapped entity. Id is virtual so NHibernate proxies can override it.
    /// </summary>
    [DataContract]
    public abstract class EntityBase : ITelemeterizable
    {
        [DataMember]
        public virtual DateTime CreatedDate { get; set; }

        [DataMember]
        public virtual int Id { get; set; }

        /// <summary>
        /// Gets a dictionary containing information about this entity for telemetry purposes,
        /// while protecting any sensitive information. Override to customize the dictionary's contents.
        /// Subclasses override this and nest the result under their own telemetry.
        /// </summary>
        public  virtual System.Dynamic.ExpandoObject TelemetryInformation
        {
            get
            {
                // Returns a new table on each read, so an override can add fields to it
                // without affecting other entities.
                dynamic telemetry = new System.Dynamic.ExpandoObject();
                telemetry.CreatedDate = CreatedDate;
                // Reported as DbId; it is 0 until the entity has been saved and given an Id.
                telemetry.DbId = Id;
                return telemetry;
            }
        }

    }
}
