/*
 * Defines a flat payable-invoice record and the Fluent NHibernate class maps that persist records
 * of that shape. The record holds invoice header fields, bill-to, ship-to and remit-to addresses,
 * and one set of line-item fields. The generic base map takes a table name and wraps it in a
 * TableMap, and every column literal goes through that TableMap before a property is bound. The
 * table and column names therefore come from TableMap rather than straight from the literals. Two
 * concrete maps close the base over different entity types with different table constants, and
 * only the update map also binds Status. Each map is built in its constructor, so the base
 * constructor has already set TableMap, the table and the shared columns before a subclass adds
 * its own.
 */
namespace Melvivex.Shadow.Edge.DataAccess
{
    using System;

    using FluentNHibernate.Mapping;

    using RalveVio.Core.CodeContracts;

    /// <summary>
    /// Entity with one auto-property per column, all of them virtual so that NHibernate can
    /// generate lazy-loading proxies that override them; it implements IPayableInvoice, the same
    /// constraint the generic maps below use.
    /// </summary>
    public class PayableInvoice : EntityBase, IPayableInvoice
    {
        /// <summary>
        /// SyncLogId and OrganizationId are plain value columns; the map binds them like any other
        /// scalar field, not as references to other mapped entities.
        /// </summary>
        public virtual int SyncLogId { get; set; }

        public virtual long OrganizationId { get; set; }

        public virtual string VendorRefId { get; set; }

        public virtual string VendorCompanyName { get; set; }

        public virtual string InvoiceNumber { get; set; }

        /// <summary>
        /// The DateTime fields are non-nullable, so an unset value reaches the map as DateTime's
        /// default rather than as null; the map gives each of them the datetime SQL type.
        /// </summary>
        public virtual DateTime InvoiceDate { get; set; }

        public virtual DateTime DueDate { get; set; }

        /// <summary>
        /// Money amounts use decimal, which avoids binary floating-point rounding; the map sets no
        /// explicit precision or scale for any of them.
        /// </summary>
        public virtual decimal TotalAmount { get; set; }

        public virtual string RefId { get; set; }

        public virtual string MelvivexId { get; set; }

        public virtual string CurrencyCode { get; set; }

        public virtual string Description { get; set; }

        public virtual string Terms { get; set; }

        public virtual string PurchaseOrderNumber { get; set; }

        public virtual string SalesOrderNumber { get; set; }

        /// <summary>
        /// The ship-to, bill-to and remit-to blocks each repeat the same ten fields: four address
        /// lines plus city, state or province, postal code, country, contact name and phone number.
        /// </summary>
        public virtual string ShipToAddressLine1 { get; set; }

        public virtual string ShipToAddressLine2 { get; set; }

        public virtual string ShipToAddressLine3 { get; set; }

        public virtual string ShipToAddressLine4 { get; set; }

        public virtual string ShipToCity { get; set; }

        public virtual string ShipToStateProvince { get; set; }

        public virtual string ShipToPostalCode { get; set; }

        public virtual string ShipToCountry { get; set; }

        public virtual string ShipToContactName { get; set; }

        public virtual string ShipToPhoneNumber { get; set; }

        public virtual string BillToAddressLine1 { get; set; }

        public virtual string BillToAddressLine2 { get; set; }

        public virtual string BillToAddressLine3 { get; set; }

        public virtual string BillToAddressLine4 { get; set; }

        public virtual string BillToCity { get; set; }

        public virtual string BillToStateProvince { get; set; }

        public virtual string BillToPostalCode { get; set; }

        public virtual string BillToCountry { get; set; }

        public virtual string BillToContactName { get; set; }

        public virtual string BillToPhoneNumber { get; set; }

        public virtual string RemitToAddressLine1 { get; set; }

        public virtual string RemitToAddressLine2 { get; set; }

        public virtual string RemitToAddressLine3 { get; set; }

        public virtual string RemitToAddressLine4 { get; set; }

        public virtual string RemitToCity { get; set; }

        public virtual string RemitToStateProvince { get; set; }

        public virtual string RemitToPostalCode { get; set; }

        public virtual string RemitToCountry { get; set; }

        public virtual string RemitToContactName { get; set; }

        public virtual string RemitToPhoneNumber { get; set; }

        public virtual string ShippingMethod { get; set; }

        public virtual DateTime ShipDate { get; set; }

        /// <summary>
        /// The map binds this to a column literal spelled FreeOnBoardPoint; the column comes from
        /// the MapColumn argument, not from the property name, so renaming the property leaves the
        /// column unchanged.
        /// </summary>
        public virtual string FreeOnboardPoint { get; set; }

        /// <summary>
        /// Bound to the literal SalesPerson, whose casing differs from the property name.
        /// </summary>
        public virtual string Salesperson { get; set; }

        public virtual string AccountNumber { get; set; }

        public virtual string Project { get; set; }

        public virtual string AdditionalNotes { get; set; }

        /// <summary>
        /// Bound to the literal SubTotal, whose casing differs from the property name.
        /// </summary>
        public virtual decimal Subtotal { get; set; }

        public virtual DateTime TaxDate { get; set; }

        public virtual decimal TaxAmount { get; set; }

        public virtual decimal ShippingAmount { get; set; }

        public virtual decimal Charges { get; set; }

        public virtual decimal TradeDiscountAmount { get; set; }

        public virtual decimal PrepaidAmount { get; set; }

        /// <summary>
        /// From here on, the Line-prefixed fields describe a single line item stored on the same
        /// flat record as the header, so no child collection of lines is mapped. Many of them
        /// mirror a header field, such as LineShipDate beside ShipDate.
        /// </summary>
        public virtual decimal LineTotalAmount { get; set; }

        public virtual string LineDescription { get; set; }

        public virtual string LineNumber { get; set; }

        public virtual string LinePurchaseOrderNumber { get; set; }

        public virtual string LinePurchaseOrderLineNumber { get; set; }

        public virtual string LineSalesOrderNumber { get; set; }

        public virtual string LineSalesOrderLineNumber { get; set; }

        public virtual string LineVendorItemNumber { get; set; }

        public virtual string LineCustomerItemNumber { get; set; }

        public virtual string LineSerialNumber { get; set; }

        public virtual string LineLotNumber { get; set; }

        public virtual string LineBrand { get; set; }

        public virtual string LineColor { get; set; }

        public virtual string LineSize { get; set; }

        public virtual string LineCountryOfOrigin { get; set; }

        public virtual DateTime LineShipDate { get; set; }

        public virtual string LineShippingMethod { get; set; }

        public virtual string LineFreeOnboardPoint { get; set; }

        public virtual string LineShipToAddressLine1 { get; set; }

        public virtual string LineShipToAddressLine2 { get; set; }

        public virtual string LineShipToAddressLine3 { get; set; }

        public virtual string LineShipToAddressLine4 { get; set; }

        public virtual string LineShipToCity { get; set; }

        public virtual string LineShipToStateProvince { get; set; }

        public virtual string LineShipToPostalCode { get; set; }

        public virtual string LineShipToCountry { get; set; }

        public virtual string LineProject { get; set; }

        /// <summary>
        /// Quantity, unit price and the line amounts are stored exactly as assigned; nothing in
        /// this class derives LineSubtotal or LineTotalAmount from the other values.
        /// </summary>
        public virtual decimal LineQuantity { get; set; }

        public virtual string LineUnitOfMeasure { get; set; }

        public virtual decimal LineUnitPrice { get; set; }

        public virtual decimal LineSubtotal { get; set; }

        public virtual DateTime LineTaxDate { get; set; }

        public virtual decimal LineTaxAmount { get; set; }

        public virtual decimal LineShippingAmount { get; set; }

        public virtual decimal LineCharges { get; set; }

        public virtual decimal LineTradeDiscountAmount { get; set; }

        /// <summary>
        /// Only PayableInvoiceUpdateMap binds Status; NewPayableInvoiceMap leaves it out, so that
        /// map neither reads nor writes it.
        /// </summary>
        public virtual string Status { get; set; }

        /// <summary>
        /// The shared base map binds this field, so both maps persist it.
        /// </summary>
        public virtual string CustomerCompanyNodeRefId { get; set; }

        /// <summary>
        /// Public parameterless constructor, which NHibernate uses to create instances when it
        /// materializes rows.
        /// </summary>
        public PayableInvoice()
        {
        }

        /// <summary>
        /// Closes the base map over NewPayableInvoice and points it at the inbound invoices table;
        /// it adds no columns beyond the shared set.
        /// </summary>
        public class NewPayableInvoiceMap : PayableInvoiceMap<NewPayableInvoice>
        {
            /// <summary>
            /// Handed to TableMap, and the value MapTable returns from it, not this literal itself,
            /// becomes the mapped table name.
            /// </summary>
            private const string NewPayablesTableName = "INBOUNDPAYABLEINVOICES";

            public NewPayableInvoiceMap() : base(NewPayablesTableName)
            {
            }
        }

        /// <summary>
        /// Closes the base map over ExportPayableInvoiceUpdate, targets the updates table and adds
        /// the Status column on top of every column the base constructor already bound.
        /// </summary>
        public class PayableInvoiceUpdateMap : PayableInvoiceMap<ExportPayableInvoiceUpdate>
        {
            private const string PayablesUpdateTableName = "INBOUNDPAYABLEUPDATES";

            public PayableInvoiceUpdateMap() : base(PayablesUpdateTableName)
            {
                // The base constructor has run by this point and assigned TableMap, so this
                // contract check runs after that assignment and before Status is bound through it.
                TableMap.RequireNotNull("TableMap");
                this.Map(x => x.Status, TableMap.MapColumn("Status"));
            }
        }

        /// <summary>
        /// Generic base that lets one column list serve every entity type implementing
        /// IPayableInvoice. The constraint is what lets the lambdas reach Id, CreatedDate and the
        /// other members through T.
        /// </summary>
        public abstract class PayableInvoiceMap<T> : ClassMap<T> where T : IPayableInvoice
        {
            /// <summary>
            /// Static members of a generic class exist once per closed type, so the two maps keep
            /// separate TableName values. Constructing another map over the same T overwrites that
            /// T's value with the new map's table.
            /// </summary>
            public static string TableName { get; private set; }

            /// <summary>
            /// Protected so that a subclass constructor can bind extra columns through the same
            /// name translation once the base constructor has set it.
            /// </summary>
            protected TableMap TableMap
            {
                get;
                set;
            }

            /// <summary>
            /// The order of steps matters: TableMap is created before MapTable and MapColumn are
            /// called on it, and the table is set before the Id and the columns. For
            /// NewPayableInvoiceMap, the INBOUNDPAYABLEINVOICES constant goes into new TableMap,
            /// and MapTable's result is what Table receives.
            /// </summary>
            protected PayableInvoiceMap(string tableName)
            {
                TableMap = new TableMap(tableName);

                TableName = TableMap.MapTable();
                this.Table(TableName);

                // The key comes from a database identity column, so NHibernate inserts without a
                // key value and then reads the generated one back.
                this.Id(x => x.Id, TableMap.MapColumn("Id")).GeneratedBy.Identity();

                // Each call binds one property to the column name TableMap returns for the given
                // literal; a property left off this list, such as Status, is not persisted by the
                // base map.
                this.Map(x => x.AdditionalNotes, TableMap.MapColumn("AdditionalNotes"));
                this.Map(x => x.OrganizationId, TableMap.MapColumn("OrganizationId"));
                this.Map(x => x.SyncLogId, TableMap.MapColumn("SyncLogId"));
                // CreatedDate is not declared in this class; it is reached through T's
                // IPayableInvoice constraint and, like every date bound here, gets the datetime
                // SQL type.
                this.Map(x => x.CreatedDate, TableMap.MapColumn("CreatedDate")).CustomSqlType("datetime");
                this.Map(x => x.RefId, TableMap.MapColumn("RefId"));
                this.Map(x => x.MelvivexId, TableMap.MapColumn("MelvivexId"));
                this.Map(x => x.VendorRefId, TableMap.MapColumn("VendorRefId"));
                this.Map(x => x.VendorCompanyName, TableMap.MapColumn("VendorCompanyName"));
                this.Map(x => x.InvoiceNumber, TableMap.MapColumn("InvoiceNumber"));
                this.Map(x => x.InvoiceDate, TableMap.MapColumn("InvoiceDate")).CustomSqlType("datetime");
                this.Map(x => x.DueDate, TableMap.MapColumn("DueDate")).CustomSqlType("datetime");
                this.Map(x => x.TotalAmount, TableMap.MapColumn("TotalAmount"));
                this.Map(x => x.CurrencyCode, TableMap.MapColumn("CurrencyCode"));
                this.Map(x => x.Description, TableMap.MapColumn("Description"));
                this.Map(x => x.Terms, TableMap.MapColumn("Terms"));
                this.Map(x => x.PurchaseOrderNumber, TableMap.MapColumn("PurchaseOrderNumber"));
                this.Map(x => x.SalesOrderNumber, TableMap.MapColumn("SalesOrderNumber"));
                this.Map(x => x.ShipToAddressLine1, TableMap.MapColumn("ShipToAddressLine1"));
                this.Map(x => x.ShipToAddressLine2, TableMap.MapColumn("ShipToAddressLine2"));
                this.Map(x => x.ShipToAddressLine3, TableMap.MapColumn("ShipToAddressLine3"));
                this.Map(x => x.ShipToAddressLine4, TableMap.MapColumn("ShipToAddressLine4"));
                this.Map(x => x.ShipToCity, TableMap.MapColumn("ShipToCity"));
                this.Map(x => x.ShipToStateProvince, TableMap.MapColumn("ShipToStateProvince"));
                this.Map(x => x.ShipToPostalCode, TableMap.MapColumn("ShipToPostalCode"));
                this.Map(x => x.ShipToCountry, TableMap.MapColumn("ShipToCountry"));
                this.Map(x => x.ShipToContactName, TableMap.MapColumn("ShipToContactName"));
                this.Map(x => x.ShipToPhoneNumber, TableMap.MapColumn("ShipToPhoneNumber"));
                this.Map(x => x.BillToAddressLine1, TableMap.MapColumn("BillToAddressLine1"));
                this.Map(x => x.BillToAddressLine2, TableMap.MapColumn("BillToAddressLine2"));
                this.Map(x => x.BillToAddressLine3, TableMap.MapColumn("BillToAddressLine3"));
                this.Map(x => x.BillToAddressLine4, TableMap.MapColumn("BillToAddressLine4"));
                this.Map(x => x.BillToCity, TableMap.MapColumn("BillToCity"));
                this.Map(x => x.BillToStateProvince, TableMap.MapColumn("BillToStateProvince"));
                this.Map(x => x.BillToPostalCode, TableMap.MapColumn("BillToPostalCode"));
                this.Map(x => x.BillToCountry, TableMap.MapColumn("BillToCountry"));
                this.Map(x => x.BillToContactName, TableMap.MapColumn("BillToContactName"));
                this.Map(x => x.BillToPhoneNumber, TableMap.MapColumn("BillToPhoneNumber"));
                this.Map(x => x.RemitToAddressLine1, TableMap.MapColumn("RemitToAddressLine1"));
                this.Map(x => x.RemitToAddressLine2, TableMap.MapColumn("RemitToAddressLine2"));
                this.Map(x => x.RemitToAddressLine3, TableMap.MapColumn("RemitToAddressLine3"));
                this.Map(x => x.RemitToAddressLine4, TableMap.MapColumn("RemitToAddressLine4"));
                this.Map(x => x.RemitToCity, TableMap.MapColumn("RemitToCity"));
                this.Map(x => x.RemitToStateProvince, TableMap.MapColumn("RemitToStateProvince"));
                this.Map(x => x.RemitToPostalCode, TableMap.MapColumn("RemitToPostalCode"));
                this.Map(x => x.RemitToCountry, TableMap.MapColumn("RemitToCountry"));
                this.Map(x => x.RemitToContactName, TableMap.MapColumn("RemitToContactName"));
                this.Map(x => x.RemitToPhoneNumber, TableMap.MapColumn("RemitToPhoneNumber"));
                this.Map(x => x.ShippingMethod, TableMap.MapColumn("ShippingMethod"));
                this.Map(x => x.ShipDate, TableMap.MapColumn("ShipDate")).CustomSqlType("datetime");
                this.Map(x => x.FreeOnboardPoint, TableMap.MapColumn("FreeOnBoardPoint"));
                this.Map(x => x.Salesperson, TableMap.MapColumn("SalesPerson"));
                this.Map(x => x.AccountNumber, TableMap.MapColumn("AccountNumber"));
                this.Map(x => x.Project, TableMap.MapColumn("Project"));
                this.Map(x => x.Subtotal, TableMap.MapColumn("SubTotal"));
                this.Map(x => x.TaxDate, TableMap.MapColumn("TaxDate")).CustomSqlType("datetime");
                this.Map(x => x.TaxAmount, TableMap.MapColumn("TaxAmount"));
                this.Map(x => x.ShippingAmount, TableMap.MapColumn("ShippingAmount"));
                this.Map(x => x.Charges, TableMap.MapColumn("Charges"));
                this.Map(x => x.TradeDiscountAmount, TableMap.MapColumn("TradeDiscountAmount"));
                this.Map(x => x.PrepaidAmount, TableMap.MapColumn("PrepaidAmount"));
                this.Map(x => x.LineTotalAmount, TableMap.MapColumn("LineTotalAmount"));
                this.Map(x => x.LineDescription, TableMap.MapColumn("LineDescription"));
                this.Map(x => x.LineNumber, TableMap.MapColumn("LineNumber"));
                this.Map(x => x.LinePurchaseOrderNumber, TableMap.MapColumn("LinePurchaseOrderNumber"));
                this.Map(x => x.LinePurchaseOrderLineNumber, TableMap.MapColumn("LinePurchaseOrderLineNumber"));
                this.Map(x => x.LineSalesOrderNumber, TableMap.MapColumn("LineSalesOrderNumber"));
                this.Map(x => x.LineSalesOrderLineNumber, TableMap.MapColumn("LineSalesOrderLineNumber"));
                this.Map(x => x.LineVendorItemNumber, TableMap.MapColumn("LineVendorItemNumber"));
                this.Map(x => x.LineCustomerItemNumber, TableMap.MapColumn("LineCustomerItemNumber"));
                this.Map(x => x.LineSerialNumber, TableMap.MapColumn("LineSerialNumber"));
                this.Map(x => x.LineLotNumber, TableMap.MapColumn("LineLotNumber"));
                this.Map(x => x.LineBrand, TableMap.MapColumn("LineBrand"));
                this.Map(x => x.LineColor, TableMap.MapColumn("LineColor"));
                this.Map(x => x.LineSize, TableMap.MapColumn("LineSize"));
                this.Map(x => x.LineCountryOfOrigin, TableMap.MapColumn("LineCountryOfOrigin"));
                this.Map(x => x.LineShipDate, TableMap.MapColumn("LineShipDate")).CustomSqlType("datetime");
                this.Map(x => x.LineShippingMethod, TableMap.MapColumn("LineShippingMethod"));
                // The column literal LineFreeOnBoardPoint differs in casing from the property,
                // just as with the header field.
                this.Map(x => x.LineFreeOnboardPoint, TableMap.MapColumn("LineFreeOnBoardPoint"));
                this.Map(x => x.LineShipToAddressLine1, TableMap.MapColumn("LineShipToAddressLine1"));
                this.Map(x => x.LineShipToAddressLine2, TableMap.MapColumn("LineShipToAddressLine2"));
                this.Map(x => x.LineShipToAddressLine3, TableMap.MapColumn("LineShipToAddressLine3"));
                this.Map(x => x.LineShipToAddressLine4, TableMap.MapColumn("LineShipToAddressLine4"));
                this.Map(x => x.LineShipToCity, TableMap.MapColumn("LineShipToCity"));
                this.Map(x => x.LineShipToStateProvince, TableMap.MapColumn("LineShipToStateProvince"));
                this.Map(x => x.LineShipToPostalCode, TableMap.MapColumn("LineShipToPostalCode"));
                this.Map(x => x.LineShipToCountry, TableMap.MapColumn("LineShipToCountry"));
                this.Map(x => x.LineProject, TableMap.MapColumn("LineProject"));
                this.Map(x => x.LineQuantity, TableMap.MapColumn("LineQuantity"));
                this.Map(x => x.LineUnitOfMeasure, TableMap.MapColumn("LineUnitOfMeasure"));
                this.Map(x => x.LineUnitPrice, TableMap.MapColumn("LineUnitPrice"));
                // Bound to the literal LineSubTotal, whose casing differs from the LineSubtotal
                // property.
                this.Map(x => x.LineSubtotal, TableMap.MapColumn("LineSubTotal"));
                this.Map(x => x.LineTaxDate, TableMap.MapColumn("LineTaxDate")).CustomSqlType("datetime");
                this.Map(x => x.LineTaxAmount, TableMap.MapColumn("LineTaxAmount"));
                this.Map(x => x.LineShippingAmount, TableMap.MapColumn("LineShippingAmount"));
                this.Map(x => x.LineCharges, TableMap.MapColumn("LineCharges"));
                this.Map(x => x.LineTradeDiscountAmount, TableMap.MapColumn("LineTradeDiscountAmount"));
                // Last entry in the shared list. A new IPayableInvoice field needs a line here to
                // be persisted by both maps, or a line in a single subclass to reach only that
                // table.
                this.Map(x => x.CustomerCompanyNodeRefId, TableMap.MapColumn("CustomerCompanyNodeRefId"));
            }
        }
    }
}
