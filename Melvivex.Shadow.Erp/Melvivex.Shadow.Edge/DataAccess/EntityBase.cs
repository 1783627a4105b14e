using System;
using System.Runtime.Serialization;
using FluentNHibernate.Mapping;

using RalveVio.Telemetry;

namespace Melvivex.Shadow.Edge.DataAccess
{
    [DataContract]
    public abstract class EntityBase : ITelemeterizable
    {
        [DataMember]
        public virtual DateTime CreatedDate { get; set; }

        [DataMember]
        public virtual int Id { get; set; }

        /// <summary>
        /// Subclasses override this and nest the result under their own telemetry.
        /// </summary>
        public  virtual System.Dynamic.ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic telemetry = new System.Dynamic.ExpandoObject();
                telemetry.CreatedDate = CreatedDate;
                // Reported as DbId; it is 0 until the entity has been saved and given an Id.
                telemetry.DbId = Id;
                return telemetry;
            }
        }

    }
}
