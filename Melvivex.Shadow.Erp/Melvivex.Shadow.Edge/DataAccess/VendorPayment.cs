/*
 * Represents one imported vendor payment row, with the values of a single remittance line held
 * inline, and maps it to its table with Fluent NHibernate. Sync bookkeeping, organization and
 * reference id come from ImportEntityBase and are mapped here alongside the payment's own columns.
 * TelemetryInformation builds a loose dynamic snapshot of the payment for telemetry. It reads the
 * table name that VendorPaymentMap resolves in its constructor, so that value reflects the map's
 * state rather than anything stored on the row.
 */
using FluentNHibernate.Mapping;
using System;
using System.Data.SqlTypes;
using System.Xml.Serialization;
using System.Dynamic;
using RalveVio.Telemetry.Contracts;
using System.Linq.Expressions;
using System.Diagnostics.CodeAnalysis;

namespace Melvivex.Shadow.Edge.DataAccess
{
    public class VendorPayment : ImportEntityBase
    {
        public virtual string VendorRefId { get; set; }
        public virtual string VendorCompanyName { get; set; }
        public virtual DateTime PaymentDate { get; set; }
        public virtual string ReferenceNumber { get; set; }
        public virtual decimal PaymentAmount { get; set; }
        public virtual string CurrencyCode { get; set; }

        public virtual PaymentMethodType PaymentMethodType { get; set; }
        public virtual string PaymentMethodName { get; set; }
        public virtual bool MarkedAsVoid { get; set; }

        public virtual string RemittancePayableRefId { get; set; }

        public virtual string RemittanceDocumentNumber { get; set; }
        public virtual DateTime RemittanceDocumentDate { get; set; }
        public virtual decimal RemittancePaidAmount { get; set; }
        public virtual decimal RemittanceGrossAmount { get; set; }
        public virtual decimal RemittanceDiscountAmount { get; set; }

        public virtual string RemittanceMemo { get; set; }

        public virtual string EmailAddress { get; set; }

        /// <summary>
        /// A new ExpandoObject is built on every read, so setting keys on the returned object does
        /// not change the entity.
        /// </summary>
        public override ExpandoObject TelemetryInformation
        {
            get 
            {
                dynamic obj = new ExpandoObject();

                obj.ItemName = "VendorPayment";
                obj.Email = EmailAddress;
                obj.RemittancePayableRefId = RemittancePayableRefId;
                obj.RemittanceDocumentNumber = RemittanceDocumentNumber;

                obj.MarkedAsVoid = MarkedAsVoid;

                // The enum is recorded as its ToString text, so the telemetry payload holds a
                // string rather than the enum type.
                obj.PaymentMethodType = this.PaymentMethodType.ToString();

                obj.VendorCompanyName = VendorCompanyName;
                obj.VendorRefId = VendorRefId;

                obj.ReferenceNumber = ReferenceNumber;
                // The amount is reported under the key Amount, not PaymentAmount, and the
                // remittance amounts and dates are left out of the snapshot.
                obj.Amount = PaymentAmount;
                // This is null when no VendorPaymentMap has been constructed yet, because the
                // static property is only set in the map's constructor.
                obj.TableName = VendorPaymentMap.TableName;

                // The base class snapshot is nested under BaseInformation instead of merged in, so
                // its keys cannot collide with the ones set above.
                obj.BaseInformation = base.TelemetryInformation;

                return obj;
            } 
        }

        public class VendorPaymentMap : ClassMap<VendorPayment>
        {
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public static string TableName { get; private set; }

            public VendorPaymentMap()
            {
                var map = new TableMap(Constants.VendorPayment.OutboundTableName);

                // Stored statically so TelemetryInformation can report the resolved name; each
                // construction overwrites the previous value.
                TableName = map.MapTable();

                base.Table(TableName);

                this.Id(x => x.Id, map.MapColumn(Constants.Id)).GeneratedBy.Identity();

                this.Map(x => x.SyncLogId, map.MapColumn(Constants.SyncLogId));
                // The sync status is converted by InboundSyncStatusType instead of NHibernate's
                // default handling for the property type.
                this.Map(x => x.SyncProcessStatus, map.MapColumn(Constants.SyncProcessStatus)).CustomType<InboundSyncStatusType>();
                this.Map(x => x.SyncProcessStatusChangeDate, map.MapColumn(Constants.SyncProcessStatusChangeDate));

                this.Map(x => x.OrganizationId, map.MapColumn(Constants.OrganizationId));
                this.Map(x => x.RefId, map.MapColumn(Constants.RefId));

                this.Map(x => x.ReferenceNumber, map.MapColumn(Constants.ReferenceNumber));
                this.Map(x => x.VendorRefId, map.MapColumn(Constants.VendorPayment.VendorRefId));
                this.Map(x => x.VendorCompanyName, map.MapColumn(Constants.VendorPayment.VendorCompanyName));
                this.Map(x => x.PaymentDate, map.MapColumn(Constants.VendorPayment.PaymentDate)).CustomSqlType("datetime");
                this.Map(x => x.PaymentAmount, map.MapColumn(Constants.VendorPayment.PaymentAmount));
                this.Map(x => x.CurrencyCode, map.MapColumn(Constants.VendorPayment.CurrencyCode));
                this.Map(x => x.PaymentMethodType, map.MapColumn(Constants.VendorPayment.PaymentMethodType)).CustomType<PaymentMethodTypeType>();
                this.Map(x => x.PaymentMethodName, map.MapColumn(Constants.VendorPayment.PaymentMethodName));
                // YesNoType stores the flag as a Y or N character rather than a bit.
                this.Map(x => x.MarkedAsVoid, map.MapColumn(Constants.VendorPayment.MarkedAsVoid)).CustomType<NHibernate.Type.YesNoType>();

                this.Map(x => x.RemittancePayableRefId, map.MapColumn(Constants.VendorPayment.RemittancePayableRefId));
                this.Map(x => x.RemittanceDocumentNumber, map.MapColumn(Constants.VendorPayment.RemittanceDocumentNumber));

                this.Map(x => x.RemittanceDocumentDate, map.MapColumn(Constants.VendorPayment.RemittanceDocumentDate)).CustomSqlType("datetime");
                this.Map(x => x.RemittancePaidAmount, map.MapColumn(Constants.VendorPayment.RemittancePaidAmount));
                this.Map(x => x.RemittanceGrossAmount, map.MapColumn(Constants.VendorPayment.RemittanceGrossAmount));
                this.Map(x => x.RemittanceDiscountAmount, map.MapColumn(Constants.VendorPayment.RemittanceDiscountAmount));

                this.Map(x => x.RemittanceMemo, map.MapColumn(Constants.VendorPayment.RemittanceMemo));

                // EmailAddress uses the shared Constants.EmailAddress column name, like
                // ReferenceNumber above, rather than a name from the VendorPayment group.
                this.Map(x => x.EmailAddress, map.MapColumn(Constants.EmailAddress));

                this.Map(x => x.CreatedDate, map.MapColumn(Constants.CreatedDate)).CustomSqlType("datetime");
            }
        }
    }
}
