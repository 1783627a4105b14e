namespace Melvivex.Shadow.Edge.DataAccess
{
    using System;

    using FluentNHibernate.Mapping;

    using NHibernate.Type;

    using RalveVio.Core.CodeContracts;
    using Melvivex.Shadow.Edge.Extensions;
    using Melvivex.Shadow.Edge.Xml;

    /// <summary>
    /// Represents Payment Status
    /// </summary>
    public class PaymentStatus : EntityBase
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the name of the bank account.
        /// </summary>
        /// <value>
        /// The name of the bank account.
        /// </value>
        public virtual string BankAccountName { get; set; }

        /// <summary>
        /// Gets or sets the bank account number last four.
        /// </summary>
        /// <value>
        /// The bank account number last four.
        /// </value>
        public virtual string BankAccountNumberLastFour { get; set; }

        /// <summary>
        /// Gets or sets the bank account reference identifier.
        /// </summary>
        /// <value>
        /// The bank account reference identifier.
        /// </value>
        public virtual string BankAccountRefId { get; set; }

        /// <summary>
        /// Gets or sets the currency code.
        /// </summary>
        /// <value>
        /// The currency code.
        /// </value>
        public virtual string CurrencyCode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [marked as void].
        /// </summary>
        /// <value>
        /// <c>true</c> if [marked as void]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool MarkedAsVoid { get; set; }

        /// <summary>
        /// Gets or sets the memo line1.
        /// </summary>
        /// <value>
        /// The memo line1.
        /// </value>
        public virtual string MemoLine1 { get; set; }

        /// <summary>
        /// Gets or sets the memo line2.
        /// </summary>
        /// <value>
        /// The memo line2.
        /// </value>
        public virtual string MemoLine2 { get; set; }

        /// <summary>
        /// Gets or sets the organization identifier.
        /// </summary>
        /// <value>
        /// The organization identifier.
        /// </value>
        public virtual long OrganizationId { get; set; }

        /// <summary>
        /// Gets or sets the originator.
        /// </summary>
        /// <value>
        /// The originator.
        /// </value>
        public virtual string Originator { get; set; }

        /// <summary>
        /// Gets or sets the payment amount.
        /// </summary>
        /// <value>
        /// The payment amount.
        /// </value>
        public virtual decimal PaymentAmount { get; set; }

        /// <summary>
        /// Gets or sets the payment date.
        /// </summary>
        /// <value>
        /// The payment date.
        /// </value>
        public virtual DateTime PaymentDate { get; set; }

        /// <summary>
        /// Gets or sets the type of the payment.
        /// </summary>
        /// <value>
        /// The type of the payment.
        /// </value>
        public virtual string PaymentType { get; set; }

        /// <summary>
        /// Gets or sets the reference identifier.
        /// </summary>
        /// <value>
        /// The reference identifier.
        /// </value>
        public virtual string RefId { get; set; }

        /// <summary>
        /// Gets or sets the reference number.
        /// </summary>
        /// <value>
        /// The reference number.
        /// </value>
        public virtual string ReferenceNumber { get; set; }

        /// <summary>
        /// Gets or sets the remittance discount amount.
        /// </summary>
        /// <value>
        /// The remittance discount amount.
        /// </value>
        public virtual decimal RemittanceDiscountAmount { get; set; }

        /// <summary>
        /// Gets or sets the remittance document number.
        /// </summary>
        /// <value>
        /// The remittance document number.
        /// </value>
        public virtual string RemittanceDocumentNumber { get; set; }

        /// <summary>
        /// Gets or sets the remittance gross amount.
        /// </summary>
        /// <value>
        /// The remittance gross amount.
        /// </value>
        public virtual decimal RemittanceGrossAmount { get; set; }

        /// <summary>
        /// Gets or sets the remittance memo.
        /// </summary>
        /// <value>
        /// The remittance memo.
        /// </value>
        public virtual string RemittanceMemo { get; set; }

        /// <summary>
        /// Gets or sets the remittance paid amount.
        /// </summary>
        /// <value>
        /// The remittance paid amount.
        /// </value>
        public virtual decimal RemittancePaidAmount { get; set; }

        /// <summary>
        /// Gets or sets the remittance payable reference identifier.
        /// </summary>
        /// <value>
        /// The remittance payable reference identifier.
        /// </value>
        public virtual string RemittancePayableRefId { get; set; }

        /// <summary>
        /// Gets or sets the payment status.
        /// </summary>
        /// <value>
        /// The payment status.
        /// </value>
        public virtual VendorPaymentStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the synchronize log identifier.
        /// </summary>
        /// <value>
        /// The synchronize log identifier.
        /// </value>
        public virtual int SyncLogId { get; set; }

        /// <summary>
        /// Gets or sets the vendor reference identifier.
        /// </summary>
        /// <value>
        /// The vendor reference identifier.
        /// </value>
        public virtual string VendorRefId { get; set; }

        /// <summary>
        /// Gets or sets the melvivex identifier.
        /// </summary>
        /// <value>
        /// The melvivex identifier.
        /// </value>
        public virtual string MelvivexId { get; set; }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Builds one row per payment and remittance pair, so a payment with several invoices
        /// yields several rows sharing the payment fields.
        /// </summary>
        public static PaymentStatus CreatePaymentStatusInstance(
            responseExportResultsVendorPaymentsVendorPayment payment,
            responseExportResultsVendorPaymentsVendorPaymentPayableInvoice remittance,
            DateTime now,
            long organizationId,
            int syncLogId)
        {
            // Both arguments are checked before any field is read, so a null fails here by name
            // instead of inside the initializer.
            payment.RequireNotNull("payment");
            remittance.RequireNotNull("remittance");

            // ConvertReferenceNumber throws for any status other than Processed or Rejected, so
            // Pending and NotApplicable payments cannot be turned into rows.
            return new PaymentStatus
                       {
                           PaymentAmount = payment.amount, 
                           BankAccountName = payment.bankAccountName, 
                           BankAccountRefId = payment.bankAccountRefId, 
                           PaymentDate = payment.paymentDate.GetSqlCompatibleDateTime(), 
                           ReferenceNumber = ConvertReferenceNumber(payment), 
                           CreatedDate = now, 
                           CurrencyCode = payment.currencyCode, 
                           MemoLine1 = payment.memo.line1, 
                           MemoLine2 = payment.memo.line2, 
                           OrganizationId = organizationId, 
                           PaymentType = ConvertPaymentType(payment.paymentMethodType), 
                           RefId = payment.refId, 
                           BankAccountNumberLastFour = payment.BankAccountNumberLastFour ?? string.Empty, 
                           RemittancePaidAmount = remittance.paidAmount, 
                           RemittanceDiscountAmount = remittance.discountAmount, 
                           RemittanceDocumentNumber = remittance.invoiceNumber, 
                           RemittancePayableRefId = remittance.refId, 
                           RemittanceGrossAmount = remittance.grossAmount, 
                           RemittanceMemo = remittance.memo, 
                           SyncLogId = syncLogId, 
                           VendorRefId = payment.vendorRefId, 
                           Originator = ConvertPaymentOriginator(payment), 
                           Status = ConvertPaymentStatus(payment), 
                           MelvivexId = payment.melvivexId, 
                           MarkedAsVoid = payment.markedAsVoid
                       };
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Any originator other than PaymentCommand or Melvivex, including values added later, is
        /// stored as "Other".
        /// </summary>
        private static string ConvertPaymentOriginator(responseExportResultsVendorPaymentsVendorPayment payment)
        {
            string originator = "Other";

            if (payment.originator == responseExportResultsVendorPaymentsVendorPaymentOriginator.PaymentCommand)
            {
                originator = "Payment Command";
            }
            else if (payment.originator == responseExportResultsVendorPaymentsVendorPaymentOriginator.Melvivex)
            {
                originator = "Melvivex";
            }

            return originator;
        }

        /// <summary>
        /// Starts from NotApplicable, so a status with no case below falls through to NotApplicable
        /// instead of failing.
        /// </summary>
        private static VendorPaymentStatus ConvertPaymentStatus(
            responseExportResultsVendorPaymentsVendorPayment payment)
        {
            VendorPaymentStatus status = VendorPaymentStatus.NotApplicable;

            switch (payment.status)
            {
                case responseExportResultsVendorPaymentsVendorPaymentStatus.Pending:
                    status = VendorPaymentStatus.Pending;
                    break;
                case responseExportResultsVendorPaymentsVendorPaymentStatus.Processed:
                    {
                        status = VendorPaymentStatus.Processed;
                        break;
                    }

                case responseExportResultsVendorPaymentsVendorPaymentStatus.Rejected:
                    {
                        status = VendorPaymentStatus.Rejected;
                        break;
                    }

                    case responseExportResultsVendorPaymentsVendorPaymentStatus.NotApplicable:
                    {
                        status = VendorPaymentStatus.NotApplicable;
                        break;
                    }
            }
            return status;
        }

        /// <summary>
        /// Processed payments report their check number and rejected ones their reference number;
        /// every other status throws ArgumentOutOfRangeException.
        /// </summary>
        private static string ConvertReferenceNumber(responseExportResultsVendorPaymentsVendorPayment vendorPayment)
        {
            switch (vendorPayment.status)
            {
                case responseExportResultsVendorPaymentsVendorPaymentStatus.Processed:
                    return vendorPayment.checkNumber;

                case responseExportResultsVendorPaymentsVendorPaymentStatus.Rejected:
                    return vendorPayment.referenceNumber;

                default:
                    throw new ArgumentOutOfRangeException("vendorPayment", "the payment status is not valid");
            }
        }

        /// <summary>
        ///  Converts Edge PaymentType into a Values of 'D' or 'P'
        /// </summary>
        /// <param name="paymentType"> The payment Type.</param>
        /// <returns>D - Digital or P - Paper</returns>
        private static string ConvertPaymentType(string paymentType)
        {
            // The match is exact and case-sensitive, so any change in spelling or case on the
            // source side drops to the default.
            switch (paymentType)
            {
                case "Melvivex Digital Check":
                case "Melvivex ACH":
                case "Virtual Credit Card":
                    return "D";

                case "Melvivex Paper Check":
                    return "P";

                default:
                    // Unknown or null types become a single space, which still fits the
                    // one-character PaymentType column.
                    return " ";
            }
        }

        #endregion Methods
    /// <summary>
    /// Maps PaymentStatus onto the INBOUNDPAYMENTSTATUS table.
    /// </summary>
    public class PaymentStatusMap : ClassMap<PaymentStatus>
        {
            public PaymentStatusMap()
            {
                var tableName = new TableMap("INBOUNDPAYMENTSTATUS");

                TableName = tableName.MapTable();

                this.Table(TableName);

                this.Id(x => x.Id, tableName.MapColumn("Id")).GeneratedBy.Identity();

                this.Map(x => x.PaymentAmount, tableName.MapColumn("PaymentAmount"));
                this.Map(x => x.BankAccountName, tableName.MapColumn("BankAccountName"));
                this.Map(x => x.BankAccountRefId, tableName.MapColumn("BankAccountRefId"));
                // Pinned to the SQL datetime type, which is why PaymentDate is made SQL-compatible
                // before storage.
                this.Map(x => x.PaymentDate, tableName.MapColumn("PaymentDate")).CustomSqlType("datetime");
                this.Map(x => x.ReferenceNumber, tableName.MapColumn("ReferenceNumber"));
                // Three characters holds an ISO 4217 code such as "USD"; longer values will not
                // fit the column.
                this.Map(x => x.CurrencyCode, tableName.MapColumn("CurrencyCode")).CustomSqlType("varchar (3)");
                this.Map(x => x.CreatedDate, tableName.MapColumn("CreatedDate")).CustomSqlType("datetime");
                this.Map(x => x.MemoLine1, tableName.MapColumn("MemoLine1"));
                this.Map(x => x.MemoLine2, tableName.MapColumn("MemoLine2"));
                this.Map(x => x.OrganizationId, tableName.MapColumn("OrganizationId"));
                this.Map(x => x.RefId, tableName.MapColumn("RefId"));
                // One character holds the "D", "P" or " " produced by ConvertPaymentType.
                this.Map(x => x.PaymentType, tableName.MapColumn("PaymentType")).CustomSqlType("varchar (1)");
                this.Map(x => x.BankAccountNumberLastFour, tableName.MapColumn("BankAccountNumberLastFour"));

                this.Map(x => x.RemittancePaidAmount, tableName.MapColumn("RemittancePaidAmount"));
                this.Map(x => x.RemittanceDiscountAmount, tableName.MapColumn("RemittanceDiscountAmount"));
                this.Map(x => x.RemittancePayableRefId, tableName.MapColumn("RemittancePayableRefId"));
                this.Map(x => x.RemittanceDocumentNumber, tableName.MapColumn("RemittanceDocumentNumber"));
                this.Map(x => x.RemittanceGrossAmount, tableName.MapColumn("RemittanceGrossAmount"));
                this.Map(x => x.RemittanceMemo, tableName.MapColumn("RemittanceMemo"));   
                
                this.Map(x => x.SyncLogId, tableName.MapColumn("SyncLogId"));
                this.Map(x => x.VendorRefId, tableName.MapColumn("VendorRefId"));

                this.Map(x => x.Originator, tableName.MapColumn("Originator"));
                this.Map(x => x.MelvivexId, tableName.MapColumn("MelvivexId"));
                this.Map(x => x.MarkedAsVoid, tableName.MapColumn("MarkedAsVoid")).CustomType<YesNoType>();
                // Status is stored through VendorPaymentStatusType, so the enum and that type must
                // change together.
                this.Map(x => x.Status, tableName.MapColumn("Status")).CustomType<VendorPaymentStatusType>();
            }

            #region Public Properties

            public static string TableName { get; private set; }

            #endregion Public Properties
        }
    }
}
