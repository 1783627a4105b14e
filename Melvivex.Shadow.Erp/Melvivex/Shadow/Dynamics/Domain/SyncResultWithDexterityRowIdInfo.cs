/*
 * Represents one sync result, an integer Result, for a row identified by DexterityRowId together
 * with ReferenceId, and maps it into MELVIVEX with a two-part composite id. Equals and GetHashCode
 * are overridden over the same pair because NHibernate uses them to tell composite-keyed instances
 * apart.
 */
using FluentNHibernate.Mapping;


namespace Melvivex.Shadow.Dynamics.Domain
{
    public class SyncResultWithDexterityRowIdInfo
    {
        public virtual int DexterityRowId { get; set; }
        public virtual string ReferenceId { get; set; }
        public virtual int Result { get; set; }


        /// <summary>
        /// Equality uses both DexterityRowId and ReferenceId, matching the mapped two-part key.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var info = obj as SyncResultWithDexterityRowIdInfo;
            // The as-cast gives null for unrelated types, so they compare unequal, while a
            // subclass instance with the same pair still compares equal.
            return info != null && DexterityRowId == info.DexterityRowId && ReferenceId == info.ReferenceId;
        }

        /// <summary>
        /// Matches Equals: hash combines DexterityRowId and ReferenceId, so equal objects give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            // Multiplying by 397 before the XOR spreads DexterityRowId, so DexterityRowId 2 with a
            // null ReferenceId hashes to 794; unchecked lets large products wrap instead of
            // throwing.
            unchecked { return (DexterityRowId * 397) ^ (ReferenceId != null ? ReferenceId.GetHashCode() : 0); }
        }
    }

    public class SyncResultWithDexterityRowIdInfoMap : ClassMap<SyncResultWithDexterityRowIdInfo>
    {
        public SyncResultWithDexterityRowIdInfoMap()
        {
            Schema("MELVIVEX");

            // With no single Id, NHibernate loads and identifies rows by both columns together,
            // which is why the class overrides Equals and GetHashCode.
            CompositeId()
                .KeyProperty(x => x.DexterityRowId)
                .KeyProperty(x => x.ReferenceId);
            Map(x => x.Result);
        }
    }
}
