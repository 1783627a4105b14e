/*
 * Holds one applied line of a vendor check payment: payee address, bank and checkbook details, the
 * check itself, and the documents applied to and from. Identity is the pair Id and CheckDexRowId,
 * used both by Equals and GetHashCode and by the composite key in the nested mapping.
 * CheckDexRowId is read from the database but never written by its own property mapping, and
 * CreatedDate and ModifiedDate are database-generated. The vendor email goes through
 * GPStringHelper.SplitEmailAddress on every set, and the CSV exporter writes it under the header
 * VendorEmail.
 */
using System;
using FluentNHibernate.Mapping;
using Melvivex.Shadow.Dynamics.Utilities;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class GPPaymentCommand : ErpDomainBase
    {
        /// <summary>
        /// Stores the normalised email from the VendorEmail setter, never the raw value.
        /// </summary>
        private string _vendorEmail;

        public virtual int Id { get; set; }

        public virtual int SyncRequestId { get; set; }

        public virtual string AddressCity { get; set; }
        public virtual string AddressCountry { get; set; }
        public virtual string AddressLine1 { get; set; }
        public virtual string AddressLine2 { get; set; }
        public virtual string AddressPostalCode { get; set; }
        public virtual string AddressState { get; set; }

        /// <summary>
        /// TotalAppliedAmount and AppliedAmountFromPayment are separate mapped columns, and nothing
        /// here derives one from the other.
        /// </summary>
        public virtual decimal TotalAppliedAmount { get; set; }

        public virtual decimal AppliedAmountFromPayment { get; set; }

        public virtual string AppliedToDocumentNumber { get; set; }
        public virtual string AppliedToVoucherNumber { get; set; }

        public virtual string BankAccountNumber { get; set; }
        public virtual string BankRoutingNumber { get; set; }

        public virtual string BatchNumber { get; set; }

        public virtual decimal CheckAmount { get; set; }
        /// <summary>
        /// CheckDate is a non-nullable DateTime, so an unset value stays DateTime.MinValue when it
        /// is written.
        /// </summary>
        public virtual DateTime CheckDate { get; set; }

        public virtual string CheckComment { get; set; }

        /// <summary>
        /// This is the second part of the identity, so changing it on an object that is already
        /// loaded changes its equality and hash.
        /// </summary>
        public virtual int CheckDexRowId { get; set; }

        public virtual string CheckNumber { get; set; }

        public virtual string CheckVoucherNumber { get; set; }

        public virtual string CheckbookId { get; set; }
        public virtual string CurrencyCode { get; set; }

        public virtual decimal DiscountTakenAmount { get; set; }

        public virtual DateTime AppliedToDocumentDate { get; set; }
        public virtual int AppliedToDocumentType { get; set; }

        public virtual string PayToTheOrderOf { get; set; }

        /// <summary>
        /// The CSV header is set explicitly, and the setter normalises every value, including
        /// values that NHibernate loads through the property.
        /// </summary>
        [ExportToCsvName(CsvHeaderName = "VendorEmail")]
        public virtual string VendorEmail
        {
            get
            {
                return _vendorEmail;
            }
            set
            {
                _vendorEmail = GPStringHelper.SplitEmailAddress(value);
            }

        }
        public virtual string ERPVendorId { get; set; }
        public virtual string VendorName { get; set; }

        public virtual string AppliedFromVoucherNumber { get; set; }
        public virtual string AppliedFromDocumentNumber { get; set; }
        public virtual int AppliedFromDocumentType { get; set; }
        public virtual DateTime AppliedFromDocumentDate { get; set; }
        public virtual string AppliedToDescription { get; set; }

        public virtual DateTime CreatedDate { get; set; }

        /// <summary>
        /// Equality uses both parts of the mapped key, Id and CheckDexRowId.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj is GPPaymentCommand)
            {
                var compareTo = obj as GPPaymentCommand;
                return Id == compareTo.Id && CheckDexRowId == compareTo.CheckDexRowId;
            }
            return false;
        }

        /// <summary>
        /// With Id 1 and CheckDexRowId 5, 397 XOR 5 gives 392. unchecked lets Id * 397 wrap around
        /// for large Ids.
        /// </summary>
        public override int GetHashCode()
        {
            // Both key parts feed the hash, consistent with Equals.
            return unchecked((Id * 397) ^ CheckDexRowId);
        }


        /// <summary>
        /// The map is nested in the entity and sets no Table or Schema, so the table name comes
        /// from the conventions.
        /// </summary>
        public class GPPaymentCommandMap : ClassMap<GPPaymentCommand>
        {
            public GPPaymentCommandMap()
            {
                // The key parts must stay the same as the two fields used by Equals and
                // GetHashCode.
                CompositeId()
                   .KeyProperty(x => x.Id)
                   .KeyProperty(x => x.CheckDexRowId);

                Map(x => x.SyncRequestId);
                Map(x => x.ERPVendorId);
                Map(x => x.VendorName);
                Map(x => x.PayToTheOrderOf);
                Map(x => x.AddressLine1);
                Map(x => x.AddressLine2);
                Map(x => x.AddressCity);
                Map(x => x.AddressState);
                Map(x => x.AddressPostalCode);
                Map(x => x.AddressCountry);
                Map(x => x.VendorEmail);
                Map(x => x.CheckbookId);
                Map(x => x.BankRoutingNumber);
                Map(x => x.BankAccountNumber);
                Map(x => x.BatchNumber);
                Map(x => x.CheckNumber);
                Map(x => x.CheckVoucherNumber);
                // CheckDate has no CustomSqlType, unlike the generated dates, so it uses
                // NHibernate's default DateTime type.
                Map(x => x.CheckDate);
                Map(x => x.CurrencyCode);
                Map(x => x.CheckAmount);
                // The key mapping already writes this column. Marking this second mapping as not
                // insertable and not updatable keeps the column from being listed twice in INSERT
                // and UPDATE statements, which NHibernate rejects.
                Map(x => x.CheckDexRowId).Not.Insert().Not.Update();
                Map(x => x.CheckComment);
                Map(x => x.AppliedToVoucherNumber);
                Map(x => x.AppliedToDocumentNumber);
                Map(x => x.AppliedToDocumentType);
                Map(x => x.AppliedToDocumentDate);
                Map(x => x.AppliedToDescription);
                Map(x => x.DiscountTakenAmount);
                Map(x => x.TotalAppliedAmount);
                Map(x => x.AppliedAmountFromPayment);
                Map(x => x.AppliedFromVoucherNumber);
                Map(x => x.AppliedFromDocumentNumber);
                Map(x => x.AppliedFromDocumentType);
                Map(x => x.AppliedFromDocumentDate);
                // Both audit dates are left out of writes and reloaded from the database after
                // each insert or update.
                Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
                Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
            }
        }
    }
}
