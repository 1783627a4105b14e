/*
 * Extension methods on the deserialized request payload: one reports whether its import section
 * carries any records, the other lists which export sections were requested, with each section's
 * checkpoint token where one is read. Both treat a null payload or a null section as empty rather
 * than throwing.
 */
using System.Collections.Generic;
using Castle.Core.Internal;
using Melvivex.Shadow.Edge.Logging;
using Melvivex.Shadow.Edge.Xml;

namespace Melvivex.Shadow.Edge.Extensions
{
    public static class RequestExtensions
    {
        public static bool PayloadHasInput(this request payload)
        {
            // True as soon as any of the eight import collections has an element; a null payload,
            // a null import, or an import whose collections are all null or empty gives false.
            return payload?.import != null && 
                (!payload.import.bankAccounts.IsNullOrEmpty() ||
                !payload.import.receivableInvoices.IsNullOrEmpty() ||
                !payload.import.payableInvoices.IsNullOrEmpty() ||
                !payload.import.paymentCommands.IsNullOrEmpty() ||
                !payload.import.vendorPayments.IsNullOrEmpty() ||
                !payload.import.invoicesFromVendorCommands.IsNullOrEmpty() ||
                !payload.import.vendors.IsNullOrEmpty() ||
                !payload.import.companyNodes.IsNullOrEmpty());
        }

        public static List<PayloadSummaryMessageBody.ExportRequestItemSummary> GetExportRequestSummary(this request payload)
        {
            var result = new List<PayloadSummaryMessageBody.ExportRequestItemSummary>();
            // A missing payload or export section yields an empty list, never null, so callers can
            // enumerate the result without checking.
            if (payload?.export == null)
            {
                return result;
            }
            // Entries always come in this fixed order; a payload requesting only
            // invoicesFromVendorV2s and vendorPayments gives two items, vendorPayments first.
            if (payload.export.vendorPayments != null)
            {
                result.Add(new PayloadSummaryMessageBody.ExportRequestItemSummary()
                {
                    CheckpointToken = payload.export.vendorPayments.checkpointToken.ToString(),
                    Name = "vendorPayments"
                });
            }
            // Unlike the other three sections, this one is recorded by name only, so its summary
            // leaves CheckpointToken unset.
            if (payload.export.melvivexExpressRequests != null)
            {
                result.Add(new PayloadSummaryMessageBody.ExportRequestItemSummary()
                {
                    Name = "melvivexExpressRequests"
                });
            }
            if (payload.export.paymentsFromCustomers != null)
            {
                result.Add(new PayloadSummaryMessageBody.ExportRequestItemSummary()
                {
                    CheckpointToken = payload.export.paymentsFromCustomers.checkpointToken.ToString(),
                    Name = "paymentsFromCustomers"
                });
            }
            if (payload.export.invoicesFromVendorV2s != null)
            {
                result.Add(new PayloadSummaryMessageBody.ExportRequestItemSummary()
                {
                    CheckpointToken = payload.export.invoicesFromVendorV2s.checkpointToken.ToString(),
                    Name = "invoicesFromVendorV2s"
                });
            }
            return result;
        }

    }
}
