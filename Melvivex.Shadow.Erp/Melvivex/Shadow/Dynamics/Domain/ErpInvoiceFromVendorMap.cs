/*
 * Maps ErpInvoiceFromVendor onto the MELVIVEX.InQueueOpenPayable table with Fluent NHibernate, one
 * mapped property per column. Most properties use the column named after them. A few override the
 * column name, and the date columns are fixed to the SQL datetime type. VpInvoiceFromVendorMap
 * maps the same table with far fewer columns.
 */
using FluentNHibernate.Mapping;
using Melvivex.Shadow.Core.Shadow.DataInterface;

namespace Melvivex.Shadow.Dynamics.Domain
{
    public class ErpInvoiceFromVendorMap : ClassMap<ErpInvoiceFromVendor>
    {
        public ErpInvoiceFromVendorMap()
        {
            Schema("MELVIVEX");
            // The database assigns the key through an identity column, so Id is only set once the
            // insert has been flushed.
            Id(x => x.Id).GeneratedBy.Identity();

            Table("InQueueOpenPayable");

            Map(x => x.SyncRequestId);
            Map(x => x.MelvivexId);
            Map(x => x.PayableDocumentType);
            Map(x => x.DerivedRefId);
            Map(x => x.VendorRefId);
            Map(x => x.VendorCompanyName);
            Map(x => x.DerivedDefaultAddressId);
            Map(x => x.DerivedRemitToAddressId);
            Map(x => x.DerivedTaxSchedule);
            Map(x => x.InvoiceNumber);
            // CustomSqlType makes these columns datetime instead of the dialect's default date
            // type. Nullable allows rows that have no invoice date.
            Map(x => x.InvoiceDate).CustomSqlType("datetime").Nullable();
            Map(x => x.DueDate).CustomSqlType("datetime").Nullable();
            Map(x => x.TotalAmount);
            Map(x => x.CurrencyCode);
            // The explicit column names here and in the lines below match the table's casing,
            // which differs from the property names, for example ERPCurrencyCode,
            // FreeOnBoardPoint, SalesPerson and SubTotal.
            Map(x => x.ErpCurrencyCode).Column("ERPCurrencyCode");
            Map(x => x.Description);
            Map(x => x.Terms);
            Map(x => x.PurchaseOrderNumber);
            Map(x => x.SalesOrderNumber);
            Map(x => x.ShipToAddressLine1);
            Map(x => x.ShipToAddressLine2);
            Map(x => x.ShipToAddressLine3);
            Map(x => x.ShipToAddressLine4);
            Map(x => x.ShipToAddressCity);
            Map(x => x.ShipToAddressStateProvince);
            Map(x => x.ShipToAddressPostalCode);
            Map(x => x.ShipToAddressCountry);
            Map(x => x.RemitToAddressContactName);
            Map(x => x.RemitToContactPhoneNumber);
            Map(x => x.ShippingMethod);
            Map(x => x.ShipDate).CustomSqlType("datetime").Nullable();
            Map(x => x.FreeOnboardPoint).Column("FreeOnBoardPoint");
            Map(x => x.Salesperson).Column("SalesPerson");
            Map(x => x.AccountNumber);
            Map(x => x.Project);
            Map(x => x.AdditionalNotes);
            Map(x => x.Subtotal).Column("SubTotal");
            Map(x => x.TaxDate).CustomSqlType("datetime").Nullable();
            Map(x => x.TaxAmount);
            Map(x => x.ShippingAmount);
            Map(x => x.Charges);
            Map(x => x.TradeDiscountAmount);
            Map(x => x.PrepaidAmount);
            Map(x => x.IsValid);
            Map(x => x.ReasonInvalid);
            // Generated.Always keeps NHibernate from writing these columns on insert or update.
            // After each write, NHibernate reads back the values the database set.
            Map(x => x.CreatedDate).CustomSqlType("datetime").Generated.Always();
            Map(x => x.ModifiedDate).CustomSqlType("datetime").Generated.Always();
        }
    }
}
