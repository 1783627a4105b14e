/*
 * Holds one line of a check payment, pairing check-level fields with the voucher or document the
 * line applies to. Its rows are stored in MELVIVEX.InQueuePayableCheckDetail under a
 * database-assigned identity Id. There is no Equals override, so objects compare by reference, and
 * NHibernate identifies rows by Id. The CsvExportIgnore attributes keep the validation flags, the
 * internal identifiers and the audit dates out of CSV exports, while the mapping still persists
 * them.
 */
using System;
using FluentNHibernate.Mapping;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class GPPayableCheck : ErpDomainBase
    {
        public virtual int Id { get; set; }
        public virtual int SyncRequestId { get; set; }
        public virtual string PaymentStatus { get; set; }

        /// <summary>
        /// The flag is left out of CSV output but is still mapped and saved.
        /// </summary>
        [CsvExportIgnore]
        public virtual bool IsValidRemittance { get; set; }
        /// <summary>
        /// ReasonInvalid has no ignore attribute, so it is exported while the flag beside it is
        /// not.
        /// </summary>
        public virtual string ReasonInvalid { get; set; }
        public virtual string ERPVendorId { get; set; }

        /// <summary>
        /// This attribute applies to RefId despite the blank line, because attributes bind to the
        /// next member declaration.
        /// </summary>
        [CsvExportIgnore]

        public virtual string RefId { get; set; }

        public virtual string CheckNumber { get; set; }
        public virtual string CheckVoucherNumber { get; set; }

        public virtual decimal CheckAmount { get; set; }
        public virtual string BankAccountId { get; set; }
        public virtual string BankAccountNumber { get; set; }
        /// <summary>
        /// Nullable here, and mapped with Nullable(), so a missing check date is stored as NULL and
        /// not as a default date.
        /// </summary>
        public virtual DateTime? CheckDate { get; set; }
        public virtual string Comment { get; set; }
        public virtual string Currency { get; set; }

        [CsvExportIgnore]
        public virtual string BatchId { get; set; }

        public virtual string LineApplyToVoucher { get; set; }
        public virtual string LineApplyToDocumentNumber { get; set; }
        public virtual decimal LineApplyToAmount { get; set; }
        public virtual decimal LineDiscountTaken { get; set; }
        public virtual decimal LineDiscountAvailable { get; set; }
        public virtual decimal LineDocumentAmount { get; set; }
        public virtual decimal LineDocumentCurrentBalance { get; set; }

        /// <summary>
        /// Stored as a short, and left out of CSV.
        /// </summary>
        [CsvExportIgnore]
        public virtual short LineDocumentType { get; set; }
        public virtual DateTime? LineDocumentDate { get; set; }

        [CsvExportIgnore]
        public virtual decimal Line1099Amount { get; set; }

        [CsvExportIgnore]
        public virtual DateTime CreatedDate { get; set; }

        /// <summary>
        /// It overrides the base ModifiedDate only so that this class can add the CSV ignore
        /// attribute.
        /// </summary>
        [CsvExportIgnore]
        public override DateTime ModifiedDate { get; set; }

        [CsvExportIgnore]
        public virtual bool IsValidPayment { get; set; }
    }

    public class GPPayableCheckMap : ClassMap<GPPayableCheck>
    {
        public GPPayableCheckMap()
        {
            Schema("MELVIVEX");

            // The database assigns Id on insert, so it stays 0 until the entity is saved.
            Id(x => x.Id).GeneratedBy.Identity();
            Table("InQueuePayableCheckDetail");

            Map(x => x.SyncRequestId);
            Map(x => x.PaymentStatus);
            Map(x => x.ERPVendorId);
            Map(x => x.RefId);
            Map(x => x.CheckNumber);
            Map(x => x.CheckVoucherNumber);
            Map(x => x.CheckAmount);
            Map(x => x.BankAccountId);
            Map(x => x.BankAccountNumber);
            // Both nullable dates use datetime with Nullable(), to match their DateTime?
            // properties.
            Map(x => x.CheckDate).CustomSqlType("datetime").Nullable();
            Map(x => x.Comment);
            Map(x => x.Currency);
            Map(x => x.BatchId);
            Map(x => x.LineApplyToVoucher);
            Map(x => x.LineApplyToDocumentNumber);
            Map(x => x.LineApplyToAmount);
            Map(x => x.LineDiscountTaken);
            Map(x => x.LineDiscountAvailable);
            Map(x => x.LineDocumentAmount);
            Map(x => x.LineDocumentCurrentBalance);
            // LineDocumentType and Line1099Amount are persisted even though CSV export skips them.
            Map(x => x.LineDocumentType);
            Map(x => x.LineDocumentDate).CustomSqlType("datetime").Nullable();
            Map(x => x.Line1099Amount);
            Map(x => x.IsValidRemittance);
            Map(x => x.ReasonInvalid);
            Map(x => x.IsValidPayment);
            // Generated.Always leaves both audit dates out of INSERT and UPDATE and reloads them
            // from the database.
            Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
            Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
        }
    }

  
}
