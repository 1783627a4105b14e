/*
 * Holds a vendor bill for sync, identified by the same three fields that its composite key maps,
 * so equality and persistence agree. The email value is normalised through
 * GPStringHelper.SplitEmailAddress whenever it is set, including when NHibernate loads the row.
 * Invoice and due dates are written as plain datetime columns, and ModifiedDate is generated by
 * the database.
 */
using System;
using FluentNHibernate.Mapping;
using Melvivex.Shadow.Dynamics.Utilities;

namespace Melvivex.Shadow.Dynamics.Domain
{
    /// <summary>
    /// Vendor bill row whose three-part key is Id, VoucherRefId and VendInvoiceNumber; Equals
    /// compares all three.
    /// </summary>
    public class GPPayable : ErpDomainBase
    {
        /// <summary>
        /// Holds the normalised email, not the raw value that was assigned.
        /// </summary>
        private string _emailAddressToParse;

        public virtual int Id { get; set; }
        public virtual int SyncRequestId { get; set; }
        public virtual decimal Amount { get; set; }
        public virtual decimal Balance { get; set; }
        public virtual string CurrencyCode { get; set; }
        public virtual int DocType { get; set; }
        public virtual DateTime DueDate { get; set; }
        /// <summary>
        /// Each assignment runs SplitEmailAddress, so reading the property back can return
        /// something different from what was set.
        /// </summary>
        public virtual string EmailAddressToParse
        {
            get
            {
                return _emailAddressToParse;
            }
            set
            {
                _emailAddressToParse = GPStringHelper.SplitEmailAddress(value);
            }
        }
        public virtual DateTime InvoiceDate { get; set; }
        public virtual byte IsBlocked { get; set; }
        public virtual string Payee { get; set; }
        public virtual string FirstName { get; set; }
        public virtual string LastName { get; set; }
        public virtual string VendInvoiceNumber { get; set; }
        public virtual string VendorCompanyName { get; set; }
        public virtual bool IsVoided { get; set; }
        public virtual string VoucherRefId { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj is GPPayable)
            {
                var compareTo = obj as GPPayable;
                // String == compares by value, so two null invoice numbers still match.
                return Id == compareTo.Id && VoucherRefId == compareTo.VoucherRefId && VendInvoiceNumber == compareTo.VendInvoiceNumber;
            }
            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts from Id, and each string part is folded in with a factor of 31.
                // Id 1 with both strings null gives 1*31 = 31, then 31*31 = 961. unchecked lets
                // large values wrap around without throwing.
                int hash = Id;
                hash = hash * 31 + (VoucherRefId != null ? VoucherRefId.GetHashCode() : 0);
                hash = hash * 31 + (VendInvoiceNumber != null ? VendInvoiceNumber.GetHashCode() : 0);
                return hash;
            }
        }
    }

    public class GPPayableMap : ClassMap<GPPayable>
    {
        public GPPayableMap()
        {
            // The order and members of the key must stay the same as the fields used in Equals and
            // GetHashCode.
            CompositeId()
                .KeyProperty(x => x.Id)
                .KeyProperty(x => x.VoucherRefId)
                .KeyProperty(x => x.VendInvoiceNumber);

            Map(x => x.SyncRequestId);
            Map(x => x.Payee);
            Map(x => x.VendorCompanyName);
            Map(x => x.EmailAddressToParse);
            Map(x => x.Amount);
            Map(x => x.Balance);
            Map(x => x.CurrencyCode);
            // These dates map to plain datetime columns with no generation, so NHibernate writes
            // whatever the entity holds.
            Map(x => x.InvoiceDate).CustomSqlType("datetime");
            Map(x => x.DueDate).CustomSqlType("datetime");
            Map(x => x.IsVoided);
            Map(x => x.IsBlocked);
            Map(x => x.FirstName);
            Map(x => x.LastName);
            // ModifiedDate is inherited and generated by the database, so NHibernate never writes
            // it.
            Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
        }
    }
}
