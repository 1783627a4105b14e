/*
 * Carries one received bill's outcome for display and CSV export, along with its assigned account,
 * expense lines and reference identifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Domain.Sync
{
    public class ReceiveBillResult
    {
        [ExportToCsvName(CsvHeaderName = "Vendor")]
        public string VendorName { get; set; }

        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Recomputed on each read as current-culture currency text from AmountValue.
        /// </summary>
        public string Amount => AmountValue.ToString("C");

        [CsvExportIgnore]
        public decimal AmountValue { get; set; }

        [CsvExportIgnore]
        public DateTime CreatedDate { get; set; }

        public string DueDate { get; set; }

        [ExportToCsvName(CsvHeaderName = "Status")]
        public ReceiveStatus ReceiveStatus { get; set; }

        public string InfoMessage { get; set; }

        [CsvExportIgnore]
        public GlAccount AssignedAccount { get; set; }

        [CsvExportIgnore]
        public List<ExpenseLine> ExpenseLines { get; set; }

        /// <summary>
        /// Enumerable.Any throws ArgumentNullException when ExpenseLines is null, so the list must
        /// be set before this is read; an empty list gives false.
        /// </summary>
        [CsvExportIgnore]
        public bool HasLines => ExpenseLines.Any();

        [CsvExportIgnore]
        public bool AreLinesVisible { get; set; }

        [CsvExportIgnore]
        public string ClientReferenceId { get; set; }

        [CsvExportIgnore]
        public Guid MelvivexId { get; set; }
    }
}
