/*
 * Holds one sync preview result: a record count, a total amount and three flags. It overrides
 * equality and hashing on the same four fields, leaving out IsDisabled.
 */
using System.Globalization;

namespace Melvivex.Shadow.Core.Shadow.DataContract
{
    public class SyncPreviewInfo
    {
        public virtual int     NoOfRecords { get; set; }
        public virtual decimal Total       { get; set; }
        public virtual bool    IsMonetary  { get; set; }
        public virtual bool    IsSuccess   { get; set; }
        public virtual bool    IsDisabled  { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Any object that is not a SyncPreviewInfo, including null, is unequal.
            if (!(obj is SyncPreviewInfo))
            {
                return false;
            }

            var c = obj as SyncPreviewInfo;
            // IsDisabled is not compared, so two results that differ only in that flag count as
            // equal.
            return NoOfRecords == c.NoOfRecords && Total == c.Total && IsMonetary == c.IsMonetary &&
                   IsSuccess == c.IsSuccess;
        }

        public override int GetHashCode()
        {
            // Joins the same four fields as invariant-culture text; for example, 3 records, a
            // total of 12.50, true and false give "312.50TrueFalse", whose string hash is used.
            var hc = (NoOfRecords.ToString(CultureInfo.InvariantCulture) +
                Total.ToString(CultureInfo.InvariantCulture) +
                IsMonetary.ToString(CultureInfo.InvariantCulture) +
                IsSuccess.ToString(CultureInfo.InvariantCulture)).GetHashCode();

            return hc;
        }
    }
}
