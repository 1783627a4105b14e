/*
 * Holds one checkbook record for a sync request, with its bank routing, account and address
 * details, and maps it with a two-part key of Id and CheckbookId. NHibernate needs composite-key
 * classes to override Equals and GetHashCode, so that loaded instances are matched by key rather
 * than by reference.
 */
using FluentNHibernate.Mapping;
using System;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class GPCheckbook : ErpDomainBase
    {
        public virtual int Id { get; set; }
        public virtual int SyncRequestId { get; set; }
        public virtual string CheckbookId { get; set; }
        public virtual string Name { get; set; }
        public virtual string DefaultCurrency { get; set; }

        public virtual string NextCheckNumber { get; set; }
        public virtual string BankRoutingNumber { get; set; }
        public virtual string BankAccountNumber { get; set; }

        public virtual string BankAddressLine1 { get; set; }
        public virtual string BankAddressLine2 { get; set; }
        public virtual string BankAddressLine3 { get; set; }

        public virtual string BankCity { get; set; }
        public virtual string BankState { get; set; }
        public virtual string BankPostalCode { get; set; }
        public virtual string BankCountryCode { get; set; }

        public virtual string AccountingPackageId { get; set; }
        public virtual DateTime CreatedDate { get; set; }

        /// <summary>
        /// Equality and hash use Id and CheckbookId, the parts of the mapped key.
        /// </summary>
        public override bool Equals(object obj)
        {
            // A null obj fails the type test below, so the method returns false.
            if (this == obj) return true;

            if (obj is GPCheckbook)
            {
                var item = obj as GPCheckbook;
                // String == compares ordinally, and two null CheckbookIds count as equal.
                return this.Id == item.Id && this.CheckbookId == item.CheckbookId;
            }

            return false;
        }

        /// <summary>
        /// Multiplying by 397 spreads Id before the XOR, and unchecked lets a large Id wrap instead
        /// of throwing. For example, Id 2 with a null CheckbookId gives 2 * 397 ^ 0 = 794.
        /// </summary>
        public override int GetHashCode()
        {
            // Both key parts feed the hash, consistent with Equals.
            unchecked { return (this.Id * 397) ^ (this.CheckbookId != null ? this.CheckbookId.GetHashCode() : 0); }
        }
    }

    public class GPCheckbookMap : ClassMap<GPCheckbook>
    {
        public GPCheckbookMap()
        {
            // No Schema or Table is set, so this map uses the default table naming and not the
            // MELVIVEX schema used by the other maps here.
            this.CompositeId()
                    .KeyProperty(x => x.Id)
                    .KeyProperty(x => x.CheckbookId);
            this.Map(x => x.SyncRequestId);
            this.Map(x => x.Name);
            this.Map(x => x.DefaultCurrency);

            this.Map(x => x.NextCheckNumber);
            this.Map(x => x.BankRoutingNumber);
            this.Map(x => x.BankAccountNumber);

            this.Map(x => x.BankAddressLine1);
            this.Map(x => x.BankAddressLine2);
            this.Map(x => x.BankAddressLine3);

            this.Map(x => x.BankCity);
            this.Map(x => x.BankState);
            this.Map(x => x.BankPostalCode);
            this.Map(x => x.BankCountryCode);

            this.Map(x => x.AccountingPackageId);
            // Generated.Always leaves these columns out of inserts and updates and reads the
            // database values back afterwards; ModifiedDate is inherited from ErpDomainBase.
            this.Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
            this.Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
        }
    }
}
