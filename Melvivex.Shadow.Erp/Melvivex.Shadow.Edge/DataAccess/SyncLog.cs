namespace Melvivex.Shadow.Edge.DataAccess
{
    using System;

    using FluentNHibernate.Mapping;

    /// <summary>
    /// Amount of information copied between the edge client
    /// and the view post central repository
    ///     one sync log per edge client per destination database
    /// </summary>
    public class SyncLog : EntityBase
    {
        /// <summary>
        /// Parameterless constructor kept for NHibernate, which creates entities through it.
        /// </summary>
        public SyncLog()
        {
        }

        //// The from of the timestamp exchanged with the sync engine native sync engine
        public virtual DateTime SyncBegin { get; set; }

        //// The to of the timestamp exchanged with the sync engine
        public virtual DateTime SyncEnd { get; set; }

        /// <summary>
        /// The Melvivex Organization Id that the Edge installation is associated with
        /// </summary>
        /// <value>This is the value of the Edge property key/value pair SyncProperty.VpmToken.Key</value>
        public virtual int OrganizationId { get; set; }

        public virtual string Comment { get; set; }

        public virtual bool IsSyncComplete { get; set; }

        /// <summary>
        /// SyncLog mapping. The property IsSyncComplete maps to a column named SyncCompleted, so a
        /// rename of either side breaks the mapping.
        /// </summary>
        public class SyncLogMap : ClassMap<SyncLog>
        {
            public SyncLogMap()
            {
                var map = new TableMap("SYNCLOG");
                this.Table(map.MapTable());
                this.Id(x => x.Id).Column(map.MapColumn("Id")).GeneratedBy.Identity();

                this.Map(x => x.SyncBegin).Column(map.MapColumn("SyncBegin"));
                this.Map(x => x.SyncEnd).Column(map.MapColumn("SyncEnd"));
                this.Map(x => x.OrganizationId).Column(map.MapColumn("OrganizationId"));
                // The "YesNo" type name stores the flag as Y or N, the same as IsVccPending on
                // payment commands.
                this.Map(x => x.IsSyncComplete).Column(map.MapColumn("SyncCompleted")).CustomType("YesNo");
                this.Map(x => x.Comment).Column(map.MapColumn("Comment"));
            }
        }
    }
}
