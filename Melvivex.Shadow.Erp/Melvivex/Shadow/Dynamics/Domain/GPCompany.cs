/*
 * Represents a company as a pair of database name and company name, mapped with those two columns
 * as a composite key and no other columns.
 */
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class GPCompany
    {
        public virtual string GpCompanyDbName { get; set; }
        public virtual string GpCompanyName { get; set; }

        public class GPCompanyMap : ClassMap<GPCompany>
        {
            public GPCompanyMap()
            {
                CompositeId()
                    .KeyProperty(x => x.GpCompanyDbName)
                    .KeyProperty(x => x.GpCompanyName);
            }
        }

        public override bool Equals(object obj)
        {
            if (this == obj) return true;
            if (obj==null) return false;

            var item = obj as GPCompany;

            if (item != null)
            {
                return this.GpCompanyDbName == item.GpCompanyDbName && this.GpCompanyName == item.GpCompanyName;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Concatenation turns a null into empty text, so the hash never throws. Splits such as
            // "AB"+"C" and "A"+"BC" share a hash, and Equals still tells them apart.
            return (this.GpCompanyDbName + this.GpCompanyName).GetHashCode();
        }
    }
}
