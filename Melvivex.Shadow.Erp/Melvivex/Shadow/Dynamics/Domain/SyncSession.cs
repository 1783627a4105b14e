/*
 * Records a sync run per user: whether syncing may proceed, when it started, and whether the
 * session is locked. Equality and hashing rest only on SyncSessionId, which is also the single
 * part of the mapped composite key.
 */
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class SyncSession
    {
        public virtual int SyncSessionId { get; set; }
        public virtual bool OkToSync { get; set; }
        public virtual System.DateTime SyncStart { get; set; }
        public virtual string UserId { get; set; }
        public virtual string VpUserId { get; set; }
        public virtual bool IsLocked { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            { 
                return true;
            }
            if (obj is SyncSession)
            {
                var compareTo = obj as SyncSession;
                // Only the id is compared, so the flags and the user fields do not affect
                // equality.
                return SyncSessionId == compareTo.SyncSessionId;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The id is its own hash, so equal ids always hash the same.
            return SyncSessionId;
        }
    }

    public class SyncSessionMap : ClassMap<SyncSession>
    {
        public SyncSessionMap()
        {
            // A composite key with one property, which differs from a plain Id mapping in how
            // NHibernate handles the identifier.
            CompositeId().KeyProperty(x => x.SyncSessionId);
            Map(x => x.OkToSync);
            Map(x => x.SyncStart).CustomSqlType("datetime");
            // The column name is given explicitly but matches the property name.
            Map(x => x.UserId, "UserId");
            Map(x => x.VpUserId);
            Map(x => x.IsLocked);
        }
    }
}
