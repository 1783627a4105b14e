/*
 * Holds the state of a sync run (Id, completion flag, status text, start time and sync option) as
 * an NHibernate entity, and maps it to a table in the MELVIVEX schema. Equality and hashing both
 * use Id alone. Each read of TelemetryInformation copies the same fields into a new dynamic
 * object.
 */
using System;
using System.Dynamic;
using FluentNHibernate.Mapping;
using NHibernate.Type;
using Melvivex.Shadow.Dynamics.Utilities;
using RalveVio.Telemetry;

namespace Melvivex.Shadow.Dynamics.Domain
{
    /// <summary>
    /// Track the sync metadata that represents the status of the sync result, which is used as refer to verifying in the integration test.
    /// </summary>
    public class SyncResultMetadata : ErpDomainBase, ITelemeterizable
    {
        public virtual int Id { get; set; }
        public virtual bool IsCompleted { get; set; }
        public virtual string Status { get; set; }
        public virtual DateTime SyncBegin { get; set; }
        public virtual Melvivex.Shadow.SyncOptionsEnum SyncOption { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (obj is SyncResultMetadata)
            {
                SyncResultMetadata that = obj as SyncResultMetadata;
                return this.Id == that.Id;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Using Id itself as the hash keeps it consistent with Id-only equality, so Id must
            // not change while the object sits in a hash set or dictionary.
            return this.Id;
        }

        public virtual System.Dynamic.ExpandoObject TelemetryInformation
        {
            get
            {
                dynamic expandoObject = new ExpandoObject();
                // The enum goes into telemetry as its name, not its numeric value.
                expandoObject.SyncOption = this.SyncOption.ToString();
                expandoObject.Status = this.Status;
                expandoObject.SyncBegin = this.SyncBegin;
                expandoObject.Id = this.Id;
                expandoObject.IsCompleted = this.IsCompleted;
                return expandoObject;
            }
        }
    }

    /// <summary>
    /// NHibernate mapping for SyncResultMetadata to the table [MELVIVEX].[SyncResultMetadata]
    /// It's a singleton table/object.
    /// </summary>
    public class SyncResultMetadataMap : ClassMap<SyncResultMetadata>
    {
        public SyncResultMetadataMap()
        {
            Schema("MELVIVEX");
            CompositeId().KeyProperty(x => x.Id);
            Map(x => x.SyncOption);
            Map(x => x.IsCompleted);
            Map(x => x.Status);
            // SyncBegin is read and written through UtcDateTimeType, which treats the value as
            // UTC, unlike the plain datetime mapping below.
            Map(x => x.SyncBegin).CustomType<UtcDateTimeType>();
            this.Map(x => x.ModifiedDate).CustomSqlType("datetime");
        }
    }
}
