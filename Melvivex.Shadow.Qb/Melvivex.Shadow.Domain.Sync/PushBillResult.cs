/*
 * Carries one pushed bill's outcome for display and CSV export, keeping the raw amount and a
 * formatted string alongside vendor, invoice, dates and send status.
 */
using System;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Domain.Sync
{
    public class PushBillResult
    {
        [ExportToCsvName(CsvHeaderName = "Vendor")]
        public string VendorName { get; set; }

        [CsvExportIgnore]
        public Vendor Vendor { get; set; }

        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Formatted as currency in the current culture each time it is read, e.g. 1234.5 gives
        /// $1,234.50 under en-US.
        /// </summary>
        public string Amount => AmountValue.ToString("C");

        [CsvExportIgnore]
        public decimal AmountValue { get; set; }

        public DateTime CreatedDate { get; set; }

        public string DueDate { get; set; }

        [ExportToCsvName(CsvHeaderName = "Status")]
        public SendStatus SendStatus { get; set; }

        public string InfoMessage { get; set; }

        [CsvExportIgnore]
        public Guid Id { get; set; }

        public int Count { get; set; }
    }
}
