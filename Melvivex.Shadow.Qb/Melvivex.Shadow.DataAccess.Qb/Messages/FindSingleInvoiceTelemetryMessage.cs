/*
 * Wraps an invoice number and customer name as the payload of a QuickBooks data-access telemetry
 * message, with one subclass for each outcome of a single-invoice lookup: not found, or multiple
 * results.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Messages
{
    public class FindSingleInvoiceTelemetryMessage : QuickBooksDataAccessTelemetryMessage
    {
        public FindSingleInvoiceTelemetryMessage(string telemetryName, FindSingleInvoiceNotFoundTelemetryValue value) : base(telemetryName, value)
        {
        }
    }

    public class FindSingleInvoiceMultipleResultsTelemetryMessage : FindSingleInvoiceTelemetryMessage
    {
        /// <summary>
        /// Takes its telemetry name from application settings and reuses the not-found value type
        /// as its payload.
        /// </summary>
        public FindSingleInvoiceMultipleResultsTelemetryMessage(FindSingleInvoiceNotFoundTelemetryValue value) : base(Properties.Settings.Default.FindSingleInvoiceMultipleResultsTelemetryName, value)
        {
        }
    }

    public class FindSingleInvoiceNotFoundTelemetryMessage : FindSingleInvoiceTelemetryMessage
    {
        /// <summary>
        /// The name read from settings must not be null, because the base constructor rejects a
        /// null name.
        /// </summary>
        public FindSingleInvoiceNotFoundTelemetryMessage(FindSingleInvoiceNotFoundTelemetryValue value) : base(Properties.Settings.Default.FindSingleInvoiceNotFoundTelemetryName, value)
        {
        }
    }

    public class FindSingleInvoiceNotFoundTelemetryValue
    {
        public FindSingleInvoiceNotFoundTelemetryValue(string invoiceNumber, string customerName)
        {
            InvoiceNumber = invoiceNumber;
            CustomerName = customerName;
        }

        public string InvoiceNumber { get; set; }
        public string CustomerName { get; set; }
    }
}
