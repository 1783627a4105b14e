/*
 * Defines a persisted import row that holds one receivable invoice's header fields alongside the
 * fields of a single invoice line, plus the FluentNHibernate mapping that binds those properties
 * to columns. The nested map works out its table and column names from one TableMap built for
 * "OUTBOUNDORD". It stores the table name in a static property, and TelemetryInformation reads
 * that property back. So the table name shows up in telemetry only after a map instance has been
 * constructed. Telemetry returns a small dynamic snapshot of identifying and amount fields, with
 * the base class's own telemetry nested under it.
 */
using System;
using System.Dynamic;
using FluentNHibernate.Mapping;
using Melvivex.Shadow.Core;

namespace Melvivex.Shadow.Edge.DataAccess
{
    /// <summary>
    /// Header fields (customer, invoice, addresses, totals) and Line-prefixed fields sit side by
    /// side in one flat row, so an instance pairs an invoice header with the details of one line.
    /// Id, RefId, OrganizationId and the sync fields are not declared here; they come from
    /// ImportEntityBase and are only mapped below.
    /// </summary>
    public class OpenReceivableDetail : ImportEntityBase
    {
        #region Constructors

        /// <summary>
        /// NHibernate builds entities through a parameterless constructor before it fills their
        /// properties, so this constructor must stay even though it is empty.
        /// </summary>
        public OpenReceivableDetail()
        {
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Every property is virtual so that NHibernate can generate proxy subclasses that
        /// intercept access. A non-virtual public member stops proxy creation for this entity.
        /// </summary>
        public virtual string CustomerRefId { get; set; }
        public virtual string CustomerCompanyName { get; set; }
        public virtual string InvoiceNumber { get; set; }
        /// <summary>
        /// The DateTime and decimal properties are value types, so one never assigned keeps its
        /// default (DateTime.MinValue or 0) and that default is what gets persisted.
        /// </summary>
        public virtual DateTime InvoiceDate { get; set; }
        public virtual DateTime DueDate { get; set; }
        public virtual decimal TotalAmount { get; set; }
        public virtual decimal Balance { get; set; }
        public virtual string CurrencyCode { get; set; }
        public virtual string CustomerEmailAddress { get; set; }
        public virtual string Description { get; set; }
        public virtual string Terms { get; set; }
        public virtual string PurchaseOrderNumber { get; set; }
        public virtual string SalesOrderNumber { get; set; }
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
        /// The column name passed for this property in the map is spelled "FreeOnBoardPoint", with
        /// a capital B. Renaming the property does not change the column.
        /// </summary>
        public virtual string FreeOnboardPoint { get; set; }
        public virtual string Salesperson { get; set; }
        public virtual string AccountNumber { get; set; }
        public virtual string Project { get; set; }
        public virtual string AdditionalNotes { get; set; }
        /// <summary>
        /// Subtotal, TaxAmount, ShippingAmount, Charges, TradeDiscountAmount and PrepaidAmount are
        /// stored only as given. No code here derives TotalAmount or Balance from them.
        /// </summary>
        public virtual decimal Subtotal { get; set; }
        public virtual DateTime TaxDate { get; set; }
        public virtual decimal TaxAmount { get; set; }
        public virtual decimal ShippingAmount { get; set; }
        public virtual decimal Charges { get; set; }
        public virtual decimal TradeDiscountAmount { get; set; }
        public virtual decimal PrepaidAmount { get; set; }
        /// <summary>
        /// From here down the Line-prefixed fields describe the single invoice line carried by this
        /// row. They reuse header concepts such as ship-to address, tax date and project at line
        /// level.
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
        /// Overrides the base snapshot with a dynamic object that carries a hand-picked subset of
        /// fields, not the whole row. Adding a property to the entity does not add it here.
        /// </summary>
        public override ExpandoObject TelemetryInformation
        {
            get
            {
                // The object is typed as dynamic so that each assignment below creates a new key
                // on the ExpandoObject. A misspelled name quietly creates an extra key instead of
                // failing to compile.
                dynamic result = new ExpandoObject();

                // A fixed label that identifies the entity kind in telemetry, independent of the
                // class name.
                result.ItemName = "OpenReceivableDetail";
                result.CustomerRefId = CustomerRefId;
                result.CustomerCompanyName = CustomerCompanyName;
                // The key is CustomerEmail even though the property is CustomerEmailAddress.
                // Anything reading the snapshot must use the shorter key.
                result.CustomerEmail = CustomerEmailAddress;
                result.InvoiceNumber = InvoiceNumber;
                // Subtotal and Balance are reported here, while TotalAmount and the line amounts
                // are left out of the snapshot.
                result.Subtotal = Subtotal;
                result.Balance = Balance;
                result.InvoiceDate = InvoiceDate;
                result.AdditionalNotes = AdditionalNotes;

                // This reads a static property that only the map's constructor assigns, so it is
                // null until some OpenReceivableDetailMap instance has been created in the
                // process.
                result.TableName = OpenReceivableDetailMap.TableName;
                // The base telemetry is nested under one key instead of merged in. Base keys
                // therefore cannot collide with ItemName or the other keys set above.
                result.BaseInformation = base.TelemetryInformation;

                return result;
            }
        }

        #endregion

        #region OpenReceivableDetailMap

        /// <summary>
        /// The FluentNHibernate class map for the outer entity. It is nested so it can reach the
        /// entity's members directly and expose TableName to TelemetryInformation.
        /// </summary>
        public class OpenReceivableDetailMap : ClassMap<OpenReceivableDetail>
        {
            #region Constructors

            public OpenReceivableDetailMap()
            {
                // One TableMap instance supplies both the table name and every column name. That
                // keeps them resolved the same way for this entity.
                var sqlColumns = new TableMap("OUTBOUNDORD");

                // The result goes into a static property shared by every map instance and read by
                // every entity's telemetry. Each new map instance overwrites it with whatever
                // MapTable returns.
                TableName = sqlColumns.MapTable();

                Table(TableName);

                // Identity generation means the database assigns Id on insert. NHibernate has to
                // run the INSERT as soon as an entity is saved so it can read back the key.
                Id(x => x.Id, sqlColumns.MapColumn("Id")).GeneratedBy.Identity();

                Map(x => x.AdditionalNotes, sqlColumns.MapColumn("AdditionalNotes"));
                // OrganizationId, SyncLogId, the sync status fields, CreatedDate and RefId are
                // inherited members. They must be mapped here because this class map is what binds
                // them for this table.
                Map(x => x.OrganizationId, sqlColumns.MapColumn("OrganizationId"));
                Map(x => x.SyncLogId, sqlColumns.MapColumn("SyncLogId"));
                // The status is converted through InboundSyncStatusType, not mapped by
                // NHibernate's default handling for the property type. The stored form follows
                // that type.
                Map(x => x.SyncProcessStatus, sqlColumns.MapColumn("SyncProcessStatus")).CustomType<InboundSyncStatusType>();
                Map(x => x.SyncProcessStatusChangeDate, sqlColumns.MapColumn("SyncProcessStatusChangeDate"));
                // CustomSqlType fixes the column's SQL type as "datetime" for schema generation.
                // It does not change how values are read or written in code.
                Map(x => x.CreatedDate,
                    sqlColumns.MapColumn("CreatedDate")).CustomSqlType("datetime");

                Map(x => x.RefId, sqlColumns.MapColumn("RefId"));
                Map(x => x.CustomerRefId, sqlColumns.MapColumn("CustomerRefId"));
                Map(x => x.CustomerCompanyName, sqlColumns.MapColumn("CustomerCompanyName"));
                Map(x => x.InvoiceNumber, sqlColumns.MapColumn("InvoiceNumber"));
                Map(x => x.InvoiceDate, sqlColumns.MapColumn("InvoiceDate"));
                Map(x => x.DueDate, sqlColumns.MapColumn("DueDate"));
                Map(x => x.TotalAmount, sqlColumns.MapColumn("TotalAmount"));
                Map(x => x.Balance, sqlColumns.MapColumn("Balance"));
                Map(x => x.CurrencyCode, sqlColumns.MapColumn("CurrencyCode"));
                Map(x => x.CustomerEmailAddress, sqlColumns.MapColumn("CustomerEmailAddress"));
                Map(x => x.Description, sqlColumns.MapColumn("Description"));
                Map(x => x.Terms, sqlColumns.MapColumn("Terms"));
                Map(x => x.PurchaseOrderNumber, sqlColumns.MapColumn("PurchaseOrderNumber"));
                Map(x => x.SalesOrderNumber, sqlColumns.MapColumn("SalesOrderNumber"));
                Map(x => x.ShipToAddressLine1, sqlColumns.MapColumn("ShipToAddressLine1"));
                Map(x => x.ShipToAddressLine2, sqlColumns.MapColumn("ShipToAddressLine2"));
                Map(x => x.ShipToAddressLine3, sqlColumns.MapColumn("ShipToAddressLine3"));
                Map(x => x.ShipToAddressLine4, sqlColumns.MapColumn("ShipToAddressLine4"));
                Map(x => x.ShipToCity, sqlColumns.MapColumn("ShipToCity"));
                Map(x => x.ShipToStateProvince, sqlColumns.MapColumn("ShipToStateProvince"));
                Map(x => x.ShipToPostalCode, sqlColumns.MapColumn("ShipToPostalCode"));
                Map(x => x.ShipToCountry, sqlColumns.MapColumn("ShipToCountry"));
                Map(x => x.ShipToContactName, sqlColumns.MapColumn("ShipToContactName"));
                Map(x => x.ShipToPhoneNumber, sqlColumns.MapColumn("ShipToPhoneNumber"));
                Map(x => x.BillToAddressLine1, sqlColumns.MapColumn("BillToAddressLine1"));
                Map(x => x.BillToAddressLine2, sqlColumns.MapColumn("BillToAddressLine2"));
                Map(x => x.BillToAddressLine3, sqlColumns.MapColumn("BillToAddressLine3"));
                Map(x => x.BillToAddressLine4, sqlColumns.MapColumn("BillToAddressLine4"));
                Map(x => x.BillToCity, sqlColumns.MapColumn("BillToCity"));
                Map(x => x.BillToStateProvince, sqlColumns.MapColumn("BillToStateProvince"));
                Map(x => x.BillToPostalCode, sqlColumns.MapColumn("BillToPostalCode"));
                Map(x => x.BillToCountry, sqlColumns.MapColumn("BillToCountry"));
                Map(x => x.BillToContactName, sqlColumns.MapColumn("BillToContactName"));
                Map(x => x.BillToPhoneNumber, sqlColumns.MapColumn("BillToPhoneNumber"));
                Map(x => x.RemitToAddressLine1, sqlColumns.MapColumn("RemitToAddressLine1"));
                Map(x => x.RemitToAddressLine2, sqlColumns.MapColumn("RemitToAddressLine2"));
                Map(x => x.RemitToAddressLine3, sqlColumns.MapColumn("RemitToAddressLine3"));
                Map(x => x.RemitToAddressLine4, sqlColumns.MapColumn("RemitToAddressLine4"));
                Map(x => x.RemitToCity, sqlColumns.MapColumn("RemitToCity"));
                Map(x => x.RemitToStateProvince, sqlColumns.MapColumn("RemitToStateProvince"));
                Map(x => x.RemitToPostalCode, sqlColumns.MapColumn("RemitToPostalCode"));
                Map(x => x.RemitToCountry, sqlColumns.MapColumn("RemitToCountry"));
                Map(x => x.RemitToContactName, sqlColumns.MapColumn("RemitToContactName"));
                Map(x => x.RemitToPhoneNumber, sqlColumns.MapColumn("RemitToPhoneNumber"));
                Map(x => x.ShippingMethod, sqlColumns.MapColumn("ShippingMethod"));
                Map(x => x.ShipDate, sqlColumns.MapColumn("ShipDate"));
                // The logical column names passed to MapColumn do not always match the property
                // casing: "FreeOnBoardPoint", "SalesPerson", "SubTotal", "LineFreeOnBoardPoint"
                // and "LineSubTotal". They must stay exactly as written, because they are what
                // TableMap receives.
                Map(x => x.FreeOnboardPoint, sqlColumns.MapColumn("FreeOnBoardPoint"));
                Map(x => x.Salesperson, sqlColumns.MapColumn("SalesPerson"));
                Map(x => x.AccountNumber, sqlColumns.MapColumn("AccountNumber"));
                Map(x => x.Project, sqlColumns.MapColumn("Project"));
                // Subtotal maps to "SubTotal", with a capital T, unlike the property name.
                Map(x => x.Subtotal, sqlColumns.MapColumn("SubTotal"));
                Map(x => x.TaxDate, sqlColumns.MapColumn("TaxDate"));
                Map(x => x.TaxAmount, sqlColumns.MapColumn("TaxAmount"));
                Map(x => x.ShippingAmount, sqlColumns.MapColumn("ShippingAmount"));
                Map(x => x.Charges, sqlColumns.MapColumn("Charges"));
                Map(x => x.TradeDiscountAmount, sqlColumns.MapColumn("TradeDiscountAmount"));
                Map(x => x.PrepaidAmount, sqlColumns.MapColumn("PrepaidAmount"));
                // The line-level mappings follow the same pattern as the header ones. Each
                // Line-prefixed property goes to a column of the same logical name, except
                // LineFreeOnboardPoint and LineSubtotal.
                Map(x => x.LineTotalAmount, sqlColumns.MapColumn("LineTotalAmount"));
                Map(x => x.LineDescription, sqlColumns.MapColumn("LineDescription"));
                Map(x => x.LineNumber, sqlColumns.MapColumn("LineNumber"));
                Map(x => x.LinePurchaseOrderNumber, sqlColumns.MapColumn("LinePurchaseOrderNumber"));
                Map(x => x.LinePurchaseOrderLineNumber, sqlColumns.MapColumn("LinePurchaseOrderLineNumber"));
                Map(x => x.LineSalesOrderNumber, sqlColumns.MapColumn("LineSalesOrderNumber"));
                Map(x => x.LineSalesOrderLineNumber, sqlColumns.MapColumn("LineSalesOrderLineNumber"));
                Map(x => x.LineVendorItemNumber, sqlColumns.MapColumn("LineVendorItemNumber"));
                Map(x => x.LineCustomerItemNumber, sqlColumns.MapColumn("LineCustomerItemNumber"));
                Map(x => x.LineSerialNumber, sqlColumns.MapColumn("LineSerialNumber"));
                Map(x => x.LineLotNumber, sqlColumns.MapColumn("LineLotNumber"));
                Map(x => x.LineBrand, sqlColumns.MapColumn("LineBrand"));
                Map(x => x.LineColor, sqlColumns.MapColumn("LineColor"));
                Map(x => x.LineSize, sqlColumns.MapColumn("LineSize"));
                Map(x => x.LineCountryOfOrigin, sqlColumns.MapColumn("LineCountryOfOrigin"));
                Map(x => x.LineShipDate, sqlColumns.MapColumn("LineShipDate"));
                Map(x => x.LineShippingMethod, sqlColumns.MapColumn("LineShippingMethod"));
                Map(x => x.LineFreeOnboardPoint, sqlColumns.MapColumn("LineFreeOnBoardPoint"));
                Map(x => x.LineShipToAddressLine1, sqlColumns.MapColumn("LineShipToAddressLine1"));
                Map(x => x.LineShipToAddressLine2, sqlColumns.MapColumn("LineShipToAddressLine2"));
                Map(x => x.LineShipToAddressLine3, sqlColumns.MapColumn("LineShipToAddressLine3"));
                Map(x => x.LineShipToAddressLine4, sqlColumns.MapColumn("LineShipToAddressLine4"));
                Map(x => x.LineShipToCity, sqlColumns.MapColumn("LineShipToCity"));
                Map(x => x.LineShipToStateProvince, sqlColumns.MapColumn("LineShipToStateProvince"));
                Map(x => x.LineShipToPostalCode, sqlColumns.MapColumn("LineShipToPostalCode"));
                Map(x => x.LineShipToCountry, sqlColumns.MapColumn("LineShipToCountry"));
                Map(x => x.LineProject, sqlColumns.MapColumn("LineProject"));
                Map(x => x.LineQuantity, sqlColumns.MapColumn("LineQuantity"));
                Map(x => x.LineUnitOfMeasure, sqlColumns.MapColumn("LineUnitOfMeasure"));
                Map(x => x.LineUnitPrice, sqlColumns.MapColumn("LineUnitPrice"));
                // LineSubtotal maps to "LineSubTotal", matching the header's capital-T spelling.
                Map(x => x.LineSubtotal, sqlColumns.MapColumn("LineSubTotal"));
                Map(x => x.LineTaxDate, sqlColumns.MapColumn("LineTaxDate"));
                Map(x => x.LineTaxAmount, sqlColumns.MapColumn("LineTaxAmount"));
                Map(x => x.LineShippingAmount, sqlColumns.MapColumn("LineShippingAmount"));
                Map(x => x.LineCharges, sqlColumns.MapColumn("LineCharges"));
                Map(x => x.LineTradeDiscountAmount, sqlColumns.MapColumn("LineTradeDiscountAmount"));
            }

            #endregion

            #region Properties

            /// <summary>
            /// The setter is private, so this value is written only in the map's constructor and
            /// stays null until the first map instance exists.
            /// </summary>
            public static string TableName { get; private set; }

            #endregion
        }

        #endregion
    }
}
