/*
 * Holds the outcome of processing one customer payment in a sync request, in a shape a CSV
 * exporter can read. Properties with ExportToCsvName get a header text, and Messages is marked
 * CsvExportIgnore. ErrorMessage flattens those per-invoice messages into one column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Core;
using RalveVio.Core.Utility.Csv;

namespace Melvivex.Shadow.Dynamics.Processors
{
    public class GPProcessPaymentsFromCustomerResult
    {
        public GPProcessPaymentsFromCustomerResult()
        {

        }

        [ExportToCsvName(CsvHeaderName = "Sync Request ID")]
        public Int32 SyncRequestId 
        {
            get;
            set;
        }

        public string CustomerRefId {
            get;
            set;
        }

        [ExportToCsvName(CsvHeaderName = "Reference Number")]
        public string ReferenceNumber
        {
            get;
            set;
        }

        public bool IsDataError
        {
            get;
            set;
        }

        [ExportToCsvName(CsvHeaderName = "Payment Error Message")]
        public String PaymentErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Built from Messages on every read, never stored. Example: invoice INV1 with details "a",
        /// " " and "b", plus INV2 with "c", give "Invoice number INV1: a,b  Invoice number INV2:
        /// c". Blank details are dropped, and entries are joined by two spaces.
        /// </summary>
        [ExportToCsvName(CsvHeaderName = "Remittance Level Error Message")]
        public String ErrorMessage
        {
            get
            {
                string errorMessage = String.Empty;

                // A null or empty list yields String.Empty, so the column gets an empty string
                // rather than null.
                if (this.Messages != null && this.Messages.Any())
                {
                    errorMessage += String.Join("  ", (from x in this.Messages
                        select String.Format("Invoice number {0}: {1}", x.RemittanceInvoiceNumber,
                            String.Join(",", (from y in x.Details
                                where !String.IsNullOrWhiteSpace(y)
                                select y).ToArray()))).ToArray());
                }

                return errorMessage;
            }
        }

        public bool IsSuccess
        {
            get;
            set;
        }

        /// <summary>
        /// The messages for one invoice within a remittance; ErrorMessage reads only its
        /// RemittanceInvoiceNumber and Details.
        /// </summary>
        public class LineMessage
        {
            public LineMessage()
            {
                
            }

            public List<String> Details
            {
                get;
                set;
            }

            public String RemittanceInvoiceNumber
            {
                get;
                set;
            }

            public String RemittanceLinkedInvoiceRefId
            {
                get;
                set;
            }
        }

        [CsvExportIgnore]
        public List<LineMessage> Messages
        {
            get;
            set;
        }
    }
}
