/*
 * Maps FilteredEntityLastModifiedInGP into the MELVIVEX schema, keyed on EntityKey alone through a
 * one-part composite id, with ModifiedDate stored as datetime.
 */
using FluentNHibernate.Mapping;


namespace Melvivex.Shadow.Dynamics.Domain
{
    public class FilteredEntityLastModifiedInGPMap : ClassMap<FilteredEntityLastModifiedInGP>
    {
        public FilteredEntityLastModifiedInGPMap()
        {
            Schema("MELVIVEX");

            CompositeId()
                .KeyProperty(x => x.EntityKey);
            Map(x => x.ModifiedDate).CustomSqlType("datetime");
        }
    }
}
