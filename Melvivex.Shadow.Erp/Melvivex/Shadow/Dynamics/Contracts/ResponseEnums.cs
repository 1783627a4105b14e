using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Melvivex.Shadow.Dynamics.Contracts
{
    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public enum responseExportResultsVendorPaymentsVendorPaymentOriginator
    {
        Melvivex,

        [XmlEnum("Payment Command")]
        PaymentCommand,

        Other
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public enum responseExportResultsVendorPaymentsVendorPaymentStatus
    {
        Pending,

        Processed,

        Rejected,

        [XmlEnum("Not Applicable")]
        NotApplicable
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [XmlType(AnonymousType = true, Namespace = "http://www.melvivex.com/interchange/response")]
    public enum responseRecordsRecordResult
    {
        imported,

        failed,

        alreadyProcessed
    }
}
