/*
 * Holds one invoice's send outcome as a row that can be exported to CSV. The attributes leave out
 * the display-only members and put CustomerJobName under the header "Customer". The two text
 * properties always return fixed resource strings, so every row shows the same tooltip and action
 * text.
 */
using System;
using RalveVio.Core.Utility.Csv;
using Melvivex.Shadow.Client.Invoices.Properties;

namespace Melvivex.Shadow.Client.Invoices.Domain
{
    public class SendInvoiceResult
    {
        public string InvoiceNumber { get; set; }

        [CsvExportIgnore]
        public string CustomerName { get; set; }

        [ExportToCsvName(CsvHeaderName = "Customer")]
        public string CustomerJobName { get; set; }

        public decimal Amount { get; set; }

        public DateTime InvoiceDate { get; set; }

        public DateTime DueDate { get; set; }

        public bool Succeeded { get; set; }

        public string SendErrorMessage { get; set; }

        [CsvExportIgnore]
        public bool HasReceiptApplied { get; set; }

        public int Count { get; set; }

        [CsvExportIgnore]
        public string ReceiptActionRequiredTooltip
        {
            get { return Resources.InvoicesUpSyncReceiptsNotice; }
        }

        [CsvExportIgnore]
        public string ActionRequiredText
        {
            get { return Resources.ActionRequiredText; }
        }
    }
}
