namespace Melvivex.Shadow.Edge.Xml
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/request")]
    public class requestExport
    {
        private requestExportVendors vendorsField;

        private requestExportVendorPayments vendorPaymentsField;

        private requestExportMelvivexExpressRequests melvivexExpressRequestsField;

        private requestExportPaymentsFromCustomers paymentsFromCustomersField;

        private requestExportInvoicesFromVendorV2s invoicesFromVendorV2sField;

        /// <remarks/>
        public requestExportVendors vendors
        {
            get
            {
                return this.vendorsField;
            }
            set
            {
                this.vendorsField = value;
            }
        }

        /// <remarks/>
        public requestExportVendorPayments vendorPayments
        {
            get
            {
                return this.vendorPaymentsField;
            }
            set
            {
                this.vendorPaymentsField = value;
            }
        }

        /// <remarks/>
        public requestExportMelvivexExpressRequests melvivexExpressRequests
        {
            get
            {
                return this.melvivexExpressRequestsField;
            }
            set
            {
                this.melvivexExpressRequestsField = value;
            }
        }

        /// <remarks/>
        public requestExportPaymentsFromCustomers paymentsFromCustomers
        {
            get
            {
                return this.paymentsFromCustomersField;
            }
            set
            {
                this.paymentsFromCustomersField = value;
            }
        }

        /// <remarks/>
        public requestExportInvoicesFromVendorV2s invoicesFromVendorV2s
        {
            get
            {
                return this.invoicesFromVendorV2sField;
            }
            set
            {
                this.invoicesFromVendorV2sField = value;
            }
        }
    }
}
