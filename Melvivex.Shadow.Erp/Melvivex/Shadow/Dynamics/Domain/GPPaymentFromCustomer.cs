/*
 * Holds one customer payment together with a single remittance line against an invoice, and
 * persists it in MELVIVEX.InQueuePaymentFromCustomer through the Fluent NHibernate map below. The
 * payment fields (date, amount, currency, bank account, method) sit beside the remit fields for
 * the invoice paid, the paid and discount amounts, and validity flags with a reason text. The map
 * persists every property except BatchId. The database identity assigns Id on insert, and the
 * database also produces CreatedDate and ModifiedDate, which NHibernate reads back after writes.
 */
using System;
using FluentNHibernate.Mapping;
using RalveVio.Core.Utility.Csv;


namespace Melvivex.Shadow.Dynamics.Domain
{
    public class GPPaymentFromCustomer : ErpDomainBase
    {
        public virtual int Id { get; set; }
        /// <summary>
        /// BatchId has no Map entry in GPPaymentFromCustomerMap, so NHibernate never stores or
        /// loads it and it exists only on the in-memory object.
        /// </summary>
        [CsvExportIgnore]
        public virtual string BatchId { get; set; }
        public virtual int SyncRequestId { get; set; }
        public virtual string MelvivexId { get; set; }
        public virtual string CustomerCompanyName { get; set; }
        public virtual string CustomerRefId { get; set; }
        /// <summary>
        /// Nullable so a payment without a date persists as NULL, matching the Nullable() column
        /// mapping.
        /// </summary>
        public virtual DateTime? PaymentDate { get; set; }
        public virtual string ReferenceNumber { get; set; }
        public virtual string PaymentDocumentNumber { get; set; }
        public virtual decimal PaymentAmount { get; set; }
        public virtual string CurrencyCode { get; set; }//Currency used for the remittance
        public virtual string BankAccountName { get; set; }
        public virtual string BankAccountRefId { get; set; }
        public virtual string BankAccountNumber { get; set; }
        public virtual string PaymentMethodType { get; set; }
        public virtual string RemitInvoiceNumber { get; set; }
        public virtual string RemitLinkedInvoiceRefId { get; set; }
        [CsvExportIgnore]
        public virtual string RemitDerivedInvoiceNumber { get; set; }
        [CsvExportIgnore]
        public virtual string RemitDerivedInvoiceRefId { get; set; }
        public virtual decimal RemitPaidAmount { get; set; }
        public virtual decimal RemitDiscountAmount { get; set; }
        public virtual string RemitMemo { get; set; }
        [CsvExportIgnore]
        public virtual string GPCurrencyId { get; set; }
        public virtual bool IsValidRemittance { get; set; }
        public virtual bool IsValidPayment { get; set; }
        public virtual string ReasonInvalid { get; set; }

        public virtual decimal DiscountAvailable { get; set; }

        #region Sync Process fields, not for GP

        [CsvExportIgnore]
        public virtual DateTime CreatedDate { get; set; }
        /// <summary>
        /// Overrides ErpDomainBase's ModifiedDate, and the map makes it database-generated, so
        /// values assigned here are not written.
        /// </summary>
        [CsvExportIgnore]
        public override DateTime ModifiedDate { get; set; }

        #endregion

    }

    public class GPPaymentFromCustomerMap : ClassMap<GPPaymentFromCustomer>
    {
        public GPPaymentFromCustomerMap()
        {
            Schema("MELVIVEX");

            // The database assigns Id on insert and NHibernate reads it back, so an unsaved
            // instance still carries the int default of 0.
            Id(x => x.Id).GeneratedBy.Identity();
            Table("InQueuePaymentFromCustomer");
            Map(x => x.SyncRequestId);
            Map(x => x.MelvivexId);
            Map(x => x.CustomerCompanyName);
            Map(x => x.CustomerRefId);
            Map(x => x.PaymentDate).CustomSqlType("datetime").Nullable();
            Map(x => x.ReferenceNumber);
            Map(x => x.PaymentDocumentNumber);
            Map(x => x.PaymentAmount);
            Map(x => x.CurrencyCode);
            Map(x => x.BankAccountName);
            Map(x => x.BankAccountRefId);
            Map(x => x.BankAccountNumber);
            Map(x => x.PaymentMethodType);
            Map(x => x.RemitInvoiceNumber);
            Map(x => x.RemitLinkedInvoiceRefId);
            Map(x => x.RemitDerivedInvoiceNumber);
            Map(x => x.RemitDerivedInvoiceRefId);
            Map(x => x.RemitPaidAmount);
            Map(x => x.RemitDiscountAmount);
            Map(x => x.RemitMemo);
            Map(x => x.GPCurrencyId);
            Map(x => x.IsValidRemittance);
            Map(x => x.IsValidPayment);
            Map(x => x.ReasonInvalid);
            Map(x => x.DiscountAvailable);
            #region Sync Process fields, not for GP
            // Generated.Always keeps both columns out of INSERT and UPDATE statements, and
            // NHibernate re-reads them after each write, so the in-memory dates reflect the
            // database's values.
            Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
            Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
            #endregion
        }
    }
}
