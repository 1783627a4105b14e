/*
 * VpInvoiceFromVendor is a narrow entity over the same MELVIVEX.InQueueOpenPayable table that
 * ErpInvoiceFromVendorMap maps. It exposes only the id, the sync request link, vendor, invoice
 * number, amount, validity, and the due and created dates. Its nested ClassMap sends several
 * properties to columns with different names, so the names in queries on this type differ from the
 * table's columns.
 */
using System;
using FluentNHibernate.Mapping;

namespace Melvivex.Shadow.Dynamics.Domain
{
    /// <summary>
    ///     Represents a sync request to create open payables
    /// </summary>
    public class VpInvoiceFromVendor : ErpDomainBase
    {
        public virtual int Id { get; set; }

        /// <summary>
        /// FK SyncRequest table
        /// </summary>
        public virtual int? SyncRequestId { get; set; }

        public virtual string InvoiceNumber { get; set; }

        public virtual decimal InvoiceAmount { get; set; }

        public virtual string VendorName { get; set; }

        public virtual string AddressBookClientReferenceId { get; set; }

        public virtual byte IsValid { get; set; }

        public virtual string ReasonInvalid { get; set; }

        public virtual DateTime? DueDate { get; set; }

        /// <summary>
        /// Unlike DueDate this is not nullable. The database fills it, because the mapping marks it
        /// as generated.
        /// </summary>
        public virtual DateTime CreatedDate { get; set; }

        public class VpInvoiceFromVendorMap : ClassMap<VpInvoiceFromVendor>
        {
            public VpInvoiceFromVendorMap()
            {
                Schema("MELVIVEX");
                Id(x => x.Id).GeneratedBy.Identity();

                Table("InQueueOpenPayable");

                Map(x => x.SyncRequestId).Column("SyncRequestId").Nullable();
                // AddressBookClientReferenceId, VendorName and InvoiceAmount are stored in the
                // VendorRefId, VendorCompanyName and TotalAmount columns.
                Map(x => x.AddressBookClientReferenceId).Column("VendorRefId");
                Map(x => x.VendorName).Column("VendorCompanyName");
                Map(x => x.InvoiceNumber).Column("InvoiceNumber");
                Map(x => x.DueDate).CustomSqlType("datetime").Column("DueDate").Nullable();
                Map(x => x.InvoiceAmount).Column("TotalAmount");
                Map(x => x.IsValid).Column("IsValid");
                Map(x => x.ReasonInvalid).Column("ReasonInvalid");
                // Generated columns are left out of writes and read back afterwards. ModifiedDate
                // is not declared on this class and comes from the base type.
                Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
                Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
            }
        }
    }
}
