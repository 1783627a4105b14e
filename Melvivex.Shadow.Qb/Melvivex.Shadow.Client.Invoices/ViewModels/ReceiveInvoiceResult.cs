/*
 * Plain settable data with no logic. Its attributes set the CSV header names of three columns and
 * keep four members out of the export.
 */
using System;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Client.Invoices.ViewModels
{
    /// <summary>
    /// One row of the invoices-down results grid and CSV export; members marked CsvExportIgnore
    /// stay on screen only.
    /// </summary>
    public class ReceiveInvoiceResult
    {
        [ExportToCsvName(CsvHeaderName = "Customer")]
        public string CustomerName { get; set; }

        [ExportToCsvName(CsvHeaderName = "Job")]
        public string CustomerJobName { get; set; }

        public string InvoiceNumber { get; set; }

        public decimal Amount { get; set; }

        /// <summary>
        /// CreatedDate is left out of the CSV, while DueDate below is exported.
        /// </summary>
        [CsvExportIgnore]
        public DateTime CreatedDate { get; set; }

        public DateTime DueDate { get; set; }

        /// <summary>
        /// The status enum is exported under the header Status.
        /// </summary>
        [ExportToCsvName(CsvHeaderName = "Status")]
        public ReceiveStatus ReceiveStatus { get; set; }

        public string InfoMessage { get; set; }

        [CsvExportIgnore]
        public GlAccount AssignedAccount { get; set; }

        [CsvExportIgnore]
        public bool HasReceiptApplied { get; set; }

        [CsvExportIgnore]
        public bool Succeeded { get; set; }
    }
}
