/*
 * Holds the outcome of importing one vendor check. The attributed properties become CSV columns
 * under the given headers. Messages is excluded from the export itself, but its per-payable lines
 * are flattened into the ErrorMessage column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.Processors
{
    /// <summary>
    /// One vendor check's outcome, exported as a CSV row as GPProcessPaymentsFromCustomerResult is.
    /// </summary>
    public class GPProcessPaymentHistoryResult
    {
        [ExportToCsvName(CsvHeaderName = "Sync Request ID")]
        public int SyncRequestId { get; set; }

        [ExportToCsvName(CsvHeaderName = "Vendor ID")]
        public string VendorId { get; set; }

        [ExportToCsvName(CsvHeaderName = "Check Number")]
        public string CheckNo { get; set; }

        public bool IsDataError { get; set; }

        public bool IsSuccess { get; set; }

        [ExportToCsvName(CsvHeaderName = "Check Error Message")]
        public string CheckErrorMessage { get; set; }

        [ExportToCsvName(CsvHeaderName = "Remittance Level Error Message")]
        public string ErrorMessage
        {
            get
            {
                // A null or empty Messages list yields an empty string for the column rather than
                // null.
                if (Messages == null || !Messages.Any())
                {
                    return string.Empty;
                }

                // Each payable becomes "Payable id: details", with blank details dropped and the
                // rest joined by commas; payables are separated by two spaces. For example, P1
                // with "a", " ", "b" and P2 with "c" gives "Payable P1: a,b  Payable P2: c". Every
                // LineMessage needs a non-null Details list, or Where throws.
                return string.Join("  ", Messages.Select(x => string.Format("Payable {0}: {1}", x.PayableId,
                    string.Join(",", x.Details.Where(y => !string.IsNullOrWhiteSpace(y))))));
            }
        }

        [CsvExportIgnore]
        public List<LineMessage> Messages { get; set; }

        public class LineMessage
        {
            public string PayableId { get; set; }

            public List<string> Details { get; set; }
        }
    }
}
