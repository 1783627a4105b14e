using Melvivex.Shadow.Dynamics.Extensions;

namespace Melvivex.Shadow.Dynamics.Domain
{
    /// <summary>
    ///     Represents a single row in the filtered entity last modified in GP query
    /// </summary>
    public class FilteredEntityLastModifiedInGP : ErpDomainBase
    {
        public virtual string EntityKey { get; set; }

        //Identity is determined by entity key and modified date
        public override bool Equals(object obj)
        {
            // If both are the same object, they are the same
            if (ReferenceEquals(this, obj)) return true;

            if (obj is FilteredEntityLastModifiedInGP)
            {
                var other = obj as FilteredEntityLastModifiedInGP;
                // Because equality compares hash codes, distinct key and date pairs whose strings
                // hash alike also count as equal.
                return GetHashCode() == other.GetHashCode();
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Built from the concatenated text of key and date, e.g. key "A1" with the date
            // appended; a null key contributes an empty string.
            return (EntityKey + ModifiedDate).GetHashCode();
        }
    }
}
