using System;
using System.Dynamic;

namespace Melvivex.Shadow.Edge.DataAccess
{
    /// <summary>
    /// Inbound customer payment; each row carries one remittance line, so the remittance fields sit
    /// beside the payment fields instead of in a child table.
    /// </summary>
    public class CustomerPayment : EntityBase
    {
        /// <summary>
        /// Gets or sets the sync log ID.
        /// </summary>
        /// <value>
        /// The sync log ID.
        /// </value>
        public virtual Int32 SyncLogId { get; set; }

        /// <summary>
        /// Gets or sets the organization ID.
        /// </summary>
        /// <value>
        /// The organization ID.
        /// </value>
        public virtual Int64 OrganizationId { get; set; }

        /// <summary>
        /// Gets or sets the RefId.
        /// </summary>
        /// <value>
        /// The RefId.
        /// </value>
        public virtual String RefId { get; set; }

        /// <summary>
        /// Gets or sets the melvivex ID.
        /// </summary>
        /// <value>
        /// The melvivex ID.
        /// </value>
        public virtual String MelvivexId { get; set; }

        /// <summary>
        /// Gets or sets the customer RefId.
        /// </summary>
        /// <value>
        /// The customerRefId.
        /// </value>
        public virtual String CustomerRefId { get; set; }

        /// <summary>
        /// Gets or sets the customer company name.
        /// </summary>
        /// <value>
        /// The customer company name.
        /// </value>
        public virtual String CustomerCompanyName { get; set; }

        /// <summary>
        /// Gets or sets the payment amount.
        /// </summary>
        /// <value>
        /// The payment amount.
        /// </value>
        public virtual Decimal PaymentAmount { get; set; }

        /// <summary>
        /// Gets or sets the bank account name.
        /// </summary>
        /// <value>
        /// The bank account name.
        /// </value>
        public virtual String BankAccountName { get; set; }

        /// <summary>
        /// Gets or sets the bank account reference id.
        /// </summary>
        /// <value>
        /// The bank account reference id.
        /// </value>
        public virtual String BankAccountRefId { get; set; }

        /// <summary>
        /// Gets or sets the payment date.
        /// </summary>
        /// <value>
        /// The payment date.
        /// </value>
        public virtual DateTime PaymentDate { get; set; }

        /// <summary>
        /// Gets or sets the reference number.
        /// </summary>
        /// <value>
        /// The reference number.
        /// </value>
        public virtual String ReferenceNumber { get; set; }

        /// <summary>
        /// Gets or sets the currency code.
        /// </summary>
        /// <value>
        /// The currency code.
        /// </value>
        public virtual String CurrencyCode { get; set; }

        /// <summary>
        /// Gets or sets the type of the payment method.
        /// </summary>
        /// <value>
        /// The type of the payment method.
        /// </value>
        public virtual PaymentMethodType PaymentMethodType { get; set; }

        /// <summary>
        /// Gets or sets the remittance payable reference id.
        /// </summary>
        /// <value>
        /// The remittance payable reference id.
        /// </value>
        public virtual String RemittancePayableRefId { get; set; }

        /// <summary>
        /// Gets or sets the remittance document number.
        /// </summary>
        /// <value>
        /// The remittance document number.
        /// </value>
        public virtual String RemittanceDocumentNumber { get; set; }

        /// <summary>
        /// Gets or sets the remittance amount paid.
        /// </summary>
        /// <value>
        /// The remittance amount paid.
        /// </value>
        public virtual Decimal RemittancePaidAmount { get; set; }

        /// <summary>
        /// Gets or sets the remittance discount taken amount.
        /// </summary>
        /// <value>
        /// The remittance discount taken amount.
        /// </value>
        public virtual Decimal RemittanceDiscountAmount { get; set; }

        /// <summary>
        /// Gets or sets the remittance memo.
        /// </summary>
        /// <value>
        /// The remittance memo.
        /// </value>
        public virtual String RemittanceMemo { get; set; }

        /// <summary>
        /// Gets or sets the bank account number-last four.
        /// </summary>
        /// <value>
        /// The bank account number-last four.
        /// </value>
        public virtual string BankAccountNumberLastFour { get; set; }

        /// <summary>
        /// FluentNHibernate Mapping
        /// </summary>
        public class CustomerPaymentMap : FluentNHibernate.Mapping.ClassMap<CustomerPayment>
        {
            /// <summary>
            /// Gets the name of the table.
            /// </summary>
            /// <value>
            /// The name of the table.
            /// </value>
            public static string TableName { get; private set; }
            /// <summary>
            /// Initializes a new instance of the <see cref="CustomerPaymentMap" /> class.
            /// </summary>
            public CustomerPaymentMap()
            {
                // Table and column names pass through TableMap, so the names actually used in the
                // database may differ from these literals.
                TableMap paymentTable = new TableMap("INBOUNDCUSTOMERPAYMENT");

                // TableName is static and rewritten each time a map is built; every instance
                // resolves the same literal, so readers see one value.
                TableName = paymentTable.MapTable();
                Table(TableName);

                //auto generated properties
                Id(x => x.Id, paymentTable.MapColumn("Id")).GeneratedBy.Identity();

                //property level
                Map(x => x.SyncLogId, paymentTable.MapColumn("SyncLogId"));
                // OrganizationId is a 64-bit column while SyncLogId stays 32-bit; the column types
                // must keep those widths or values will not fit.
                Map(x => x.OrganizationId, paymentTable.MapColumn("OrganizationId"));
                Map(x => x.RefId, paymentTable.MapColumn("RefId"));
                Map(x => x.MelvivexId, paymentTable.MapColumn("MelvivexId"));
                Map(x => x.CustomerRefId, paymentTable.MapColumn("CustomerRefId"));
                Map(x => x.CustomerCompanyName, paymentTable.MapColumn("CustomerCompanyName"));
                Map(x => x.PaymentAmount, paymentTable.MapColumn("PaymentAmount"));
                // Pinned to datetime rather than the dialect default, which limits the range and
                // precision the stored date can keep.
                Map(x => x.PaymentDate, paymentTable.MapColumn("PaymentDate")).CustomSqlType("datetime");
                // The column holds at most 3 characters, so a longer currency code will not fit.
                Map(x => x.CurrencyCode, paymentTable.MapColumn("CurrencyCode")).CustomSqlType("varchar (3)");
                // Stored through PaymentMethodTypeType rather than the default enum mapping, so
                // that type decides the value written to the column.
                Map(x => x.PaymentMethodType, paymentTable.MapColumn("PaymentMethodType")).CustomType<PaymentMethodTypeType>();
                Map(x => x.ReferenceNumber, paymentTable.MapColumn("ReferenceNumber"));
                Map(x => x.BankAccountRefId, paymentTable.MapColumn("BankAccountRefId"));
                Map(x => x.BankAccountName, paymentTable.MapColumn("BankAccountName"));
                Map(x => x.BankAccountNumberLastFour, paymentTable.MapColumn("BankAccountNumberLastFour"));

                // Remittance columns are kept apart from the payment's own amount;
                // RemittancePaidAmount and PaymentAmount are stored separately and nothing here
                // keeps them equal.
                Map(x => x.RemittancePayableRefId, paymentTable.MapColumn("RemittancePayableRefId"));
                Map(x => x.RemittanceDocumentNumber, paymentTable.MapColumn("RemittanceDocumentNumber"));
                Map(x => x.RemittancePaidAmount, paymentTable.MapColumn("RemittancePaidAmount"));
                Map(x => x.RemittanceDiscountAmount, paymentTable.MapColumn("RemittanceDiscountAmount"));
                Map(x => x.RemittanceMemo, paymentTable.MapColumn("RemittanceMemo"));

                // CreatedDate comes from EntityBase, and like PaymentDate it is pinned to
                // datetime.
                Map(x => x.CreatedDate, paymentTable.MapColumn("CreatedDate")).CustomSqlType("datetime");
            }
        }
    }
}
