/*
 * Carries twelve boolean discount flags, six for payables and six for sales. Each group covers
 * taken and available discounts, and for each of these records whether it is active, set up, and
 * allows account entry. The nested map loads them read-only. No Schema or Table call is made, so
 * the table name comes from whatever conventions the mapping configuration applies.
 */
using FluentNHibernate.Mapping;


namespace Melvivex.Shadow.Dynamics.Domain
{
    public class GpDiscountSetting
    {
        public virtual bool IsPayablesDiscountTakenActive { get; set; }
        public virtual bool IsPayablesDiscountAvailableActive { get; set; }
        public virtual bool IsPayablesDiscountTakenSetup { get; set; }
        public virtual bool IsPayablesDiscountAvailableSetup { get; set; }
        public virtual bool IsPayablesDiscountTakenAllowAccountEntry { get; set; }
        public virtual bool IsPayablesDiscountAvailableAllowAccountEntry { get; set; }

        public virtual bool IsSalesDiscountTakenActive { get; set; }
        public virtual bool IsSalesDiscountAvailableActive { get; set; }
        public virtual bool IsSalesDiscountTakenSetup { get; set; }
        public virtual bool IsSalesDiscountAvailableSetup { get; set; }
        public virtual bool IsSalesDiscountTakenAllowAccountEntry { get; set; }
        public virtual bool IsSalesDiscountAvailableAllowAccountEntry { get; set; }

        public class GpDiscountSettingMap : ClassMap<GpDiscountSetting>
        {
            public GpDiscountSettingMap()
            {
                // ReadOnly marks the class immutable, so NHibernate does not write changes made to
                // loaded instances back to the database.
                ReadOnly();
                // IsPayablesDiscountTakenActive serves as the identifier as well as a flag, so it
                // also determines the row's identity within the session.
                Id(x => x.IsPayablesDiscountTakenActive);
                Map(x => x.IsPayablesDiscountAvailableActive);
                Map(x => x.IsPayablesDiscountTakenSetup);
                Map(x => x.IsPayablesDiscountAvailableSetup);
                Map(x => x.IsPayablesDiscountTakenAllowAccountEntry);
                Map(x => x.IsPayablesDiscountAvailableAllowAccountEntry);

                Map(x => x.IsSalesDiscountTakenActive);
                Map(x => x.IsSalesDiscountAvailableActive);
                Map(x => x.IsSalesDiscountTakenSetup);
                Map(x => x.IsSalesDiscountAvailableSetup);
                Map(x => x.IsSalesDiscountTakenAllowAccountEntry);
                Map(x => x.IsSalesDiscountAvailableAllowAccountEntry);
            }
        }
    }
}
