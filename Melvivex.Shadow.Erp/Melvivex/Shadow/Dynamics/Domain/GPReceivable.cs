/*
 * Holds one accounts-receivable invoice line as a persistent entity and declares how NHibernate
 * stores it. Each instance carries the invoice header, three address blocks and one line's
 * details. The nested map turns Id, RefId and CustomerRefId into a composite key and maps the
 * remaining properties, including ModifiedDate from the base class, to columns. Equals and
 * GetHashCode use the same three key parts, so NHibernate and hashed collections identify a row by
 * that key rather than by reference. Values assigned to CustomerEmailAddress are rewritten by
 * GPStringHelper.SplitEmailAddress before being stored, whether they come from application code or
 * from the database.
 */
using FluentNHibernate.Mapping;
using System;
using Melvivex.Shadow.Dynamics.Utilities;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.Domain
{
    /// <summary>
    /// One row per invoice line: header fields such as InvoiceNumber and the address blocks repeat
    /// on every line row, while the Line-prefixed fields hold that row's own line.
    /// </summary>
    public class GPReceivable : ErpDomainBase
    {
        /// <summary>
        /// Backing field for CustomerEmailAddress. It exists because the setter stores a
        /// transformed value rather than the assigned one, which an auto-property cannot do.
        /// </summary>
        private string _customerEmailAddress;

        /// <summary>
        /// First part of the composite key and the seed of GetHashCode. The mapping sets no
        /// generator, so a default of 0 is saved as it is unless the caller assigns a value.
        /// </summary>
        public virtual int Id { get; set; }
        public virtual int SyncRequestId { get; set; }
        public virtual DateTime CreatedDate { get; set; }
        /// <summary>
        /// Second key part. Equals treats two null RefIds as equal and GetHashCode hashes null as
        /// 0, so rows with a missing RefId can still be compared and hashed.
        /// </summary>
        public virtual string RefId { get; set; }
        /// <summary>
        /// Third key part. string.Equals compares it case-sensitively and ordinally, so "C1" and
        /// "c1" make two distinct keys.
        /// </summary>
        public virtual string CustomerRefId { get; set; }
        public virtual string CustomerCompanyName { get; set; }
        public virtual string InvoiceNumber { get; set; }
        public virtual DateTime InvoiceDate { get; set; }
        public virtual DateTime DueDate { get; set; }
        /// <summary>
        /// Header amounts are decimal, so currency values keep exact base-10 digits instead of the
        /// rounding a double would bring.
        /// </summary>
        public virtual decimal TotalAmount { get; set; }
        public virtual decimal Balance { get; set; }
        public virtual string CurrencyCode { get; set; }
        public virtual string Description { get; set; }

        /// <summary>
        /// The CSV header name matches the property name, so renaming the property leaves the
        /// exported column unchanged.
        /// </summary>
        [ExportToCsvName(CsvHeaderName = "CustomerEmailAddress")]
        public virtual string CustomerEmailAddress
        {
            // Returns the field as the setter left it, so a freshly constructed instance returns
            // null until something is assigned.
            get { return this._customerEmailAddress; }
            // The stored value is whatever GPStringHelper.SplitEmailAddress returns, so reading
            // the property back may not give the exact string that was assigned. NHibernate also
            // hydrates through this setter, so values loaded from the database pass through the
            // split too.
            set { this._customerEmailAddress = GPStringHelper.SplitEmailAddress(value); }
        }

        public virtual string Terms { get; set; }
        public virtual DateTime TaxDate { get; set; }
        public virtual string PurchaseOrderNumber { get; set; }
        public virtual string SalesOrderNumber { get; set; }
        public virtual string ShipToAddressLine1 { get; set; }
        public virtual string ShipToAddressLine2 { get; set; }
        public virtual string ShipToAddressLine3 { get; set; }
        public virtual string ShipToAddressLine4 { get; set; }
        public virtual string ShipToAddressCity { get; set; }
        public virtual string ShipToAddressStateProvince { get; set; }
        public virtual string ShipToAddressPostalCode { get; set; }
        public virtual string ShipToAddressCountry { get; set; }
        public virtual string ShipToAddressContactName { get; set; }
        public virtual string ShipToContactPhoneNumber { get; set; }
        public virtual string BillToAddressLine1 { get; set; }
        public virtual string BillToAddressLine2 { get; set; }
        public virtual string BillToAddressLine3 { get; set; }
        public virtual string BillToAddressLine4 { get; set; }
        public virtual string BillToAddressCity { get; set; }
        public virtual string BillToAddressStateProvince { get; set; }
        public virtual string BillToAddressPostalCode { get; set; }
        public virtual string BillToAddressCountry { get; set; }
        public virtual string BillToAddressContactName { get; set; }
        public virtual string BillToContactPhoneNumber { get; set; }
        public virtual string RemitToAddressLine1 { get; set; }
        public virtual string RemitToAddressLine2 { get; set; }
        public virtual string RemitToAddressLine3 { get; set; }
        public virtual string RemitToAddressLine4 { get; set; }
        public virtual string RemitToAddressCity { get; set; }
        public virtual string RemitToAddressStateProvince { get; set; }
        public virtual string RemitToAddressPostalCode { get; set; }
        public virtual string RemitToAddressCountry { get; set; }
        public virtual string RemitToAddressContactName { get; set; }
        public virtual string RemitToContactPhoneNumber { get; set; }
        public virtual DateTime ShipDate { get; set; }
        public virtual string ShippingMethod { get; set; }
        public virtual string FreeOnboardPoint { get; set; }
        public virtual string Salesperson { get; set; }
        /// <summary>
        /// TaxAmount, ShippingAmount, PrepaidAmount and Charges are separate fields. No code here
        /// combines them into TotalAmount or Subtotal, so each total is only what the caller
        /// assigns.
        /// </summary>
        public virtual decimal TaxAmount { get; set; }
        public virtual decimal ShippingAmount { get; set; }
        public virtual decimal PrepaidAmount { get; set; }
        public virtual decimal Charges { get; set; }
        public virtual string Project { get; set; }
        public virtual string OrganizationUnit { get; set; }
        public virtual string AccountNumber { get; set; }
        public virtual string AdditionalNotes { get; set; }
        public virtual decimal Subtotal { get; set; }
        public virtual decimal TradeDiscountAmount { get; set; }
        /// <summary>
        /// Line-prefixed properties start here. They are separate from the header properties above,
        /// so a line's ship-to address, dates or amounts can differ from the header values on the
        /// same row.
        /// </summary>
        public virtual string LineDescription { get; set; }
        public virtual decimal LineTotalAmount { get; set; }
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
        public virtual DateTime LineTaxDate { get; set; }
        public virtual DateTime LineShipDate { get; set; }
        public virtual string LineShippingMethod { get; set; }
        public virtual string LineShipToAddressLine1 { get; set; }
        public virtual string LineShipToAddressLine2 { get; set; }
        public virtual string LineShipToAddressLine3 { get; set; }
        public virtual string LineShipToAddressLine4 { get; set; }
        public virtual string LineShipToAddressCity { get; set; }
        public virtual string LineShipToAddressStateProvince { get; set; }
        public virtual string LineShipToAddressPostalCode { get; set; }
        public virtual string LineShipToAddressCountry { get; set; }
        public virtual string LineFreeOnboardPoint { get; set; }
        public virtual string LineProject { get; set; }
        /// <summary>
        /// Quantity is decimal rather than int, so fractional quantities such as 2.5 units can be
        /// held.
        /// </summary>
        public virtual decimal LineQuantity { get; set; }
        public virtual string LineUnitOfMeasure { get; set; }
        public virtual decimal LineUnitPrice { get; set; }
        public virtual decimal LineSubtotal { get; set; }
        public virtual decimal LineTaxAmount { get; set; }
        public virtual decimal LineShippingAmount { get; set; }
        public virtual decimal LineCharges { get; set; }
        public virtual decimal LineTradeDiscountAmount { get; set; }

        /// <summary>
        /// Equality compares Id, RefId and CustomerRefId, matching the composite key in the
        /// mapping. Two rows that differ in any of these parts count as different here.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Reference check first, so comparing an instance with itself skips the type test.
            if (this == obj)
            {
                return true;
            }
            // The is test rejects null and other types. It does not reject subclasses, including
            // NHibernate proxies, which is why properties are virtual.
            if (obj is GPReceivable)
            {
                // The cast cannot fail here because the is test just passed for the same object.
                var object2 = (GPReceivable)obj;
                // Id is compared by value and both strings with static string.Equals. That call
                // returns true when both sides are null and false when only one is, so no null
                // check is needed before it.
                return this.Id == object2.Id
                    && string.Equals(this.RefId, object2.RefId)
                    && string.Equals(this.CustomerRefId, object2.CustomerRefId);
            }
            // Reached for null and for any object that is neither a GPReceivable nor a subclass of
            // it.
            return false;
        }

        /// <summary>
        /// Hashes on Id, RefId and CustomerRefId to stay consistent with Equals. Changing Id after the object is
        /// placed in a hashed set or dictionary key leaves it unreachable.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap around on overflow instead of throwing,
            // even when the build turns overflow checking on. For example, an Id near int.MaxValue
            // times 31 simply wraps to some other int.
            unchecked
            {
                // Worked example: Id 2 with both strings null gives 2, then 2 * 31 + 0 = 62, then
                // 62 * 31 + 0 = 1922.
                int hash = this.Id;
                // Multiplying by 31 before each add makes the order of the parts matter, so
                // swapping the RefId and CustomerRefId values usually changes the hash.
                hash = hash * 31 + (this.RefId != null ? this.RefId.GetHashCode() : 0);
                hash = hash * 31 + (this.CustomerRefId != null ? this.CustomerRefId.GetHashCode() : 0);
                return hash;
            }
        }

        /// <summary>
        /// No Table or Schema call is made, so FluentNHibernate's default table naming applies to
        /// this class.
        /// </summary>
        public class GPReceivableMap : ClassMap<GPReceivable>
        {
            /// <summary>
            /// FluentNHibernate reads the mapping by running this constructor when it builds its
            /// configuration. The calls here only describe columns and touch no data.
            /// </summary>
            public GPReceivableMap()
            {
                // The key is composite, so NHibernate requires Equals and GetHashCode on the
                // entity. No generator is set, so all three parts must be filled in before saving.
                CompositeId()
                .KeyProperty(x => x.Id)
                .KeyProperty(x => x.RefId)
                .KeyProperty(x => x.CustomerRefId);

                // ModifiedDate comes from ErpDomainBase. CreatedDate and ModifiedDate map to
                // separate columns here.
                Map(x => x.CreatedDate).CustomSqlType("dateTime");
                Map(x => x.ModifiedDate).CustomSqlType("dateTime");
                Map(x => x.SyncRequestId);
                Map(x => x.CustomerCompanyName);
                Map(x => x.InvoiceNumber);
                // Each DateTime is mapped as SQL datetime. Non-nullable DateTime properties left
                // at default would hold DateTime.MinValue, which lies outside the datetime range.
                Map(x => x.InvoiceDate).CustomSqlType("datetime");
                Map(x => x.DueDate).CustomSqlType("datetime");
                // No precision or scale is given for the decimal amounts, so the column type comes
                // from NHibernate's default for decimal. This matters when a schema is generated
                // from this map.
                Map(x => x.TotalAmount);
                Map(x => x.Balance);
                Map(x => x.CurrencyCode);
                Map(x => x.Description);
                // NHibernate reads the value to save through the getter, so the column holds the
                // split form that the setter stored, not the text originally assigned.
                Map(x => x.CustomerEmailAddress);
                Map(x => x.Terms);
                Map(x => x.TaxDate).CustomSqlType("datetime");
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
                Map(x => x.ShipToAddressContactName);
                Map(x => x.ShipToContactPhoneNumber);
                Map(x => x.BillToAddressLine1);
                Map(x => x.BillToAddressLine2);
                Map(x => x.BillToAddressLine3);
                Map(x => x.BillToAddressLine4);
                Map(x => x.BillToAddressCity);
                Map(x => x.BillToAddressStateProvince);
                Map(x => x.BillToAddressPostalCode);
                Map(x => x.BillToAddressCountry);
                Map(x => x.BillToAddressContactName);
                Map(x => x.BillToContactPhoneNumber);
                Map(x => x.RemitToAddressLine1);
                Map(x => x.RemitToAddressLine2);
                Map(x => x.RemitToAddressLine3);
                Map(x => x.RemitToAddressLine4);
                Map(x => x.RemitToAddressCity);
                Map(x => x.RemitToAddressStateProvince);
                Map(x => x.RemitToAddressPostalCode);
                Map(x => x.RemitToAddressCountry);
                Map(x => x.RemitToAddressContactName);
                Map(x => x.RemitToContactPhoneNumber);
                Map(x => x.ShipDate).CustomSqlType("datetime");
                Map(x => x.ShippingMethod);
                Map(x => x.FreeOnboardPoint);
                Map(x => x.Salesperson);
                Map(x => x.TaxAmount);
                Map(x => x.ShippingAmount);
                Map(x => x.PrepaidAmount);
                Map(x => x.Charges);
                Map(x => x.Project);
                Map(x => x.OrganizationUnit);
                Map(x => x.AccountNumber);
                Map(x => x.AdditionalNotes);
                Map(x => x.Subtotal);
                Map(x => x.TradeDiscountAmount);
                // Line-level columns follow. Rows of the same invoice share header values such as
                // InvoiceNumber and differ in these columns.
                Map(x => x.LineDescription);
                Map(x => x.LineTotalAmount);
                Map(x => x.LineNumber);
                Map(x => x.LinePurchaseOrderNumber);
                Map(x => x.LinePurchaseOrderLineNumber);
                Map(x => x.LineSalesOrderNumber);
                Map(x => x.LineSalesOrderLineNumber);
                Map(x => x.LineVendorItemNumber);
                Map(x => x.LineCustomerItemNumber);
                Map(x => x.LineSerialNumber);
                Map(x => x.LineLotNumber);
                Map(x => x.LineBrand);
                Map(x => x.LineColor);
                Map(x => x.LineSize);
                Map(x => x.LineCountryOfOrigin);
                // The line's own tax and ship dates get the same datetime type as the header
                // dates, so the same range limit applies to them.
                Map(x => x.LineTaxDate).CustomSqlType("datetime");
                Map(x => x.LineShipDate).CustomSqlType("datetime");
                Map(x => x.LineShippingMethod);
                Map(x => x.LineShipToAddressLine1);
                Map(x => x.LineShipToAddressLine2);
                Map(x => x.LineShipToAddressLine3);
                Map(x => x.LineShipToAddressLine4);
                Map(x => x.LineShipToAddressCity);
                Map(x => x.LineShipToAddressStateProvince);
                Map(x => x.LineShipToAddressPostalCode);
                Map(x => x.LineShipToAddressCountry);
                Map(x => x.LineFreeOnboardPoint);
                Map(x => x.LineProject);
                // LineQuantity, LineUnitPrice and LineSubtotal are stored side by side. Nothing in
                // this map derives one from the others, so each is saved exactly as set.
                Map(x => x.LineQuantity);
                Map(x => x.LineUnitOfMeasure);
                Map(x => x.LineUnitPrice);
                Map(x => x.LineSubtotal);
                Map(x => x.LineTaxAmount);
                Map(x => x.LineShippingAmount);
                Map(x => x.LineCharges);
                // Last column mapped. A property added to the class gets no column until a
                // matching Map call is added here, and NHibernate does not persist unmapped
                // properties.
                Map(x => x.LineTradeDiscountAmount);
            }
        }
    }
}
