/*
 * Holds one vendor payment row, including its payment method and a single remittance entry, and
 * maps it to the database with Fluent NHibernate. The row is keyed by the composite of Id, RefId
 * and ReferenceNumber, so all three must be set in code before saving, because nothing generates
 * them. Equals and GetHashCode use exactly those three values, which lets NHibernate match loaded
 * and in-memory instances by key. ModifiedDate is inherited from ErpDomainBase and is loaded from
 * the same column as CreatedDate.
 */
using System;
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class GPVendorPayment : ErpDomainBase
    {
        //PK
        public virtual int Id { get; set; }

        public virtual int SyncRequestId { get; set; }
        public virtual string RefId { get; set; }
        public virtual string VendorRefId { get; set; }
        public virtual string VendorCompanyName { get; set; }
        public virtual string PayToTheOrderOf { get; set; }
        public virtual DateTime PaymentDate { get; set; }
        public virtual string ReferenceNumber { get; set; }
        public virtual decimal Amount { get; set; }
        public virtual string CurrencyCode { get; set; }
        public virtual bool MarkedAsVoid { get; set; }

        //Payment Method
        public virtual string PaymentMethodType { get; set; }

        public virtual string PaymentMethodName { get; set; }

        //Remittance
        public virtual string RemittanceRefId { get; set; }

        public virtual string RemittanceInvoiceNumber { get; set; }
        public virtual int RemittanceFromDocumentType { get; set; }
        public virtual string RemittanceFromVoucherNumber { get; set; }
        public virtual string RemittanceFromDocumentNumber { get; set; }
        public virtual DateTime RemittanceFromDocumentDate { get; set; }
        public virtual decimal RemittancePaidAmount { get; set; }
        public virtual decimal RemittanceDiscountAmount { get; set; }
        public virtual decimal RemittanceGrossAmount { get; set; }
        public virtual string RemittanceMemo { get; set; }

        /// <summary>
        /// This column is also the source of ModifiedDate on load, because the map reads that
        /// property from it.
        /// </summary>
        public virtual DateTime CreatedDate { get; set; }

        /// <summary>
        /// Compares Id, RefId and ReferenceNumber, the parts of the mapped key.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            if (obj is GPVendorPayment)
            {
                var object2 = (GPVendorPayment)obj;
                // String == compares by value and treats two nulls as equal, so two new instances
                // with Id 0 and the same RefId and ReferenceNumber are equal.
                return this.Id == object2.Id && this.RefId == object2.RefId && this.ReferenceNumber == object2.ReferenceNumber;
            }
            return false;
        }

        /// <summary>
        /// Hash matches Equals by using the same key parts.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap on overflow instead of throwing in a checked
            // build. For example, Id 5 with both strings null gives (5 * 31 + 0) * 31 + 0 = 4805.
            unchecked
            {
                int hash = this.Id;
                hash = hash * 31 + (this.RefId != null ? this.RefId.GetHashCode() : 0);
                hash = hash * 31 + (this.ReferenceNumber != null ? this.ReferenceNumber.GetHashCode() : 0);
                return hash;
            }
        }
    }

    public class GPVendorPaymentMap : ClassMap<GPVendorPayment>
    {
        public GPVendorPaymentMap()
        {
            // The key parts follow the order of the KeyProperty calls. The map makes no Schema or
            // Table call, so the table name comes from NHibernate's defaults or conventions.
            CompositeId()
                .KeyProperty(x => x.Id)
                .KeyProperty(x => x.RefId)
                .KeyProperty(x => x.ReferenceNumber);

            Map(x => x.SyncRequestId);
            Map(x => x.VendorRefId);
            Map(x => x.VendorCompanyName);
            Map(x => x.PayToTheOrderOf);
            // CustomSqlType only sets the column type used when NHibernate generates schema, and
            // the value still loads as a DateTime.
            Map(x => x.PaymentDate).CustomSqlType("datetime");
            Map(x => x.Amount);
            Map(x => x.CurrencyCode);
            Map(x => x.MarkedAsVoid);
            Map(x => x.PaymentMethodType);
            Map(x => x.PaymentMethodName);
            Map(x => x.RemittanceRefId);
            Map(x => x.RemittanceInvoiceNumber);
            Map(x => x.RemittanceFromVoucherNumber);
            Map(x => x.RemittanceFromDocumentNumber);
            Map(x => x.RemittanceFromDocumentType);
            Map(x => x.RemittanceFromDocumentDate).CustomSqlType("datetime");
            Map(x => x.RemittancePaidAmount);
            Map(x => x.RemittanceDiscountAmount);
            Map(x => x.RemittanceGrossAmount);
            Map(x => x.RemittanceMemo);
            Map(x => x.CreatedDate).CustomSqlType("datetime");
            // ModifiedDate and CreatedDate both map to the CreatedDate column. If a column is
            // mapped twice and both copies are writable, NHibernate can fail, or emit the column
            // twice, on insert. Only CreatedDate writes that shared column; ModifiedDate is read-only.
            Map(x => x.ModifiedDate).Column("CreatedDate").CustomSqlType("datetime").ReadOnly();
        }
    }
}
