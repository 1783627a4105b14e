/*
 * Turns an XML export response of vendor invoices into payable-invoice rows and saves them through
 * NHibernate. ExportPayableInvoices first copies a checkpoint attribute from the current element
 * into the BatchDetail. It then pulls the invoice elements from the reader's subtree and splits
 * them by InvoiceIsNew into NewPayableInvoice and ExportPayableInvoiceUpdate rows.
 * MapPayableInvoices flattens each invoice into one row per line item, or one header-only row when
 * it has none, using the two Get helpers. Every row carries the batch's SyncLogId and the company
 * id from the shared EdgeAccountingPackageContext instance, and new rows and update rows are saved
 * in separate sessions and transactions, new ones first.
 */
using System;
using System.Linq;
using System.Xml;
using Melvivex.Extensions;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Edge.DataAccess;
using Melvivex.Shadow.Edge.Extensions;
using Melvivex.Shadow.Edge.Logging;
using Melvivex.Shadow.Edge.Xml;

namespace Melvivex.Shadow.Edge.ExportToEdgeTables
{
    /// <summary>
    /// Holds no state besides the context reference, and each export call opens its own sessions.
    /// </summary>
    public class PayableInvoiceExporter : IPayableInvoiceExporter
    {
        #region Fields

        /// <summary>
        /// Only DbCompanyId is read from this context; it becomes OrganizationId on every row built
        /// here.
        /// </summary>
        private readonly IEdgeAccountingPackageContext _edgeAccountingPackageContext;

        #endregion Fields

        #region Construction

        /// <summary>
        /// Binds the shared Instance once. DbCompanyId itself is read again each time a row is
        /// mapped, so the row gets the value the instance holds at that moment.
        /// </summary>
        public PayableInvoiceExporter()
        {
            _edgeAccountingPackageContext = EdgeAccountingPackageContext.Instance;
        }

        #endregion Construction

        #region Methods

        /// <summary>
        /// Exports payable invoices.
        /// </summary>
        /// <param name="reader">The reader containing the web response xml.</param>
        public EntityExportSummary ExportPayableInvoices(XmlReader reader, BatchDetail detail, Boolean canSyncNewPayables, Boolean canSyncPayableUpdates)
        {
            reader.RequireNotNull("reader");
            detail.RequireNotNull("detail");

            // EntityType names both row kinds because one call handles both. ExportedCount is set
            // only after saving, so the early return below leaves it at its default.
            var entityExportSummary = new EntityExportSummary
            {
                EntityType = $"{"NewPayableInvoice"} and {"ExportPayableInvoiceUpdate"}",
            };

            // The reader must be positioned on the results element. Its checkpointToken is stored
            // on detail before any invoice is read, so it is kept even when no invoices follow.
            if (reader.HasAttributes)
            {
                if (reader.MoveToAttribute("checkpointToken"))
                {
                    // Convert.ToInt64 parses the attribute text, so "42" gives 42. A non-numeric
                    // token throws FormatException, and a value outside the Int64 range throws
                    // OverflowException.
                    detail.PayableInvoiceCheckpoint = Convert.ToInt64(reader.Value);
                }

                // Moves the reader from the attribute back to its owning element; without this,
                // the subtree read below would start from the attribute node instead of the
                // results element.
                reader.MoveToElement();
            }

            // ToList reads the forward-only reader once. The two filtered passes and the final
            // count then work from this list rather than from the reader.
            var items = reader.GetSubtreeAsEnumerable<responseExportResultsInvoicesFromVendorV2sInvoiceFromVendorV2>().ToList();

            // With no invoices, nothing is saved and the summary returns with its count unset,
            // though the checkpoint has already been written to detail.
            if (!items.Any())
            {
                return entityExportSummary;
            }

            // The two filters are complements, so each invoice lands in exactly one array. ToArray
            // runs the mapping now, so CreatedDate is stamped before any session opens. Example:
            // invoice A (new, 2 lines) and invoice B (update, no lines) give 2 new rows and 1
            // update row.
            var newpis = this.MapPayableInvoices<NewPayableInvoice>(detail, items, r => r.InvoiceIsNew()).ToArray();
            var updpis = this.MapPayableInvoices<ExportPayableInvoiceUpdate>(detail, items, r => !r.InvoiceIsNew()).ToArray();

            // The flags only gate saving. Rows of both kinds are mapped either way, and a false
            // flag drops that kind without notice.
            if (newpis.Any() && canSyncNewPayables)
            {
                // All new rows share one transaction. If a Save or the Commit throws, the
                // transaction is disposed without committing, so no new row from this call is
                // kept.
                using (var session = NHibernateHelper.OpenSession())
                using (var tx = session.BeginTransaction())
                {
                    newpis.ForEach(p =>
                    {
                        session.Save(p);
                    });

                    tx.Commit();
                }
            }

            // Updates use their own session and transaction. A failure here happens after the new
            // rows have been committed and does not undo them.
            if (updpis.Any() && canSyncPayableUpdates)
            {
                using (var session = NHibernateHelper.OpenSession())
                using (var tx = session.BeginTransaction())
                {
                    updpis.ForEach(p =>
                    {
                        session.Save(p);
                    });

                    tx.Commit();
                }
            }

            // Counts invoice elements, not rows. The example above reports 2 although 3 rows were
            // built, and the count is the same whether or not either flag allowed saving.
            entityExportSummary.ExportedCount = items.Count;

            return entityExportSummary;
        }

        /// <summary>
        /// Lazy: Where and SelectMany run only when the caller enumerates, which
        /// ExportPayableInvoices does with ToArray. T picks the row type, and both helpers fill the
        /// shared IPayableInvoice properties through the new() constraint.
        /// </summary>
        private System.Collections.Generic.IEnumerable<T> MapPayableInvoices<T>(BatchDetail detail, System.Collections.Generic.IEnumerable<responseExportResultsInvoicesFromVendorV2sInvoiceFromVendorV2> results, Func<responseExportResultsInvoicesFromVendorV2sInvoiceFromVendorV2, Boolean> filter)
            where T : IPayableInvoice, new()
        {
            return results.Where(filter).SelectMany(r =>
            {
                // A null or empty lineItems array still yields one header-only row, so no invoice
                // that passes the filter is left out of the output.
                if (r.lineItems == null || r.lineItems.Length == 0)
                    return this.GetPayableInvoicesWithoutLineItems<T>(detail, r);
                else
                    return this.GetPayableInvoicesWithLineItems<T>(detail, r);
            });
        }

        /// <summary>
        /// Builds one row per line item, each repeating the full invoice header and the bill-to,
        /// ship-to and remit-to blocks beside that line's own fields. billTo, shipTo and remitTo,
        /// their address and contact, and each line's lineShipTo and its address are dereferenced
        /// without checks. They must be present, or a NullReferenceException ends the mapping.
        /// </summary>
        private System.Collections.Generic.IEnumerable<T> GetPayableInvoicesWithLineItems<T>(BatchDetail detail, responseExportResultsInvoicesFromVendorV2sInvoiceFromVendorV2 response)
            where T : IPayableInvoice, new()
        {
            // Most strings fall back to empty, but CurrencyCode, LineVendorItemNumber and
            // CustomerCompanyNodeRefId are copied without a fallback. DateTime.UtcNow is read per
            // row, so rows of one invoice can differ slightly in CreatedDate. ToList fixes the
            // rows when this method runs.
            return response.lineItems.Select(li => new T
            {
                SyncLogId = detail.SyncLogId,

                OrganizationId = this._edgeAccountingPackageContext.DbCompanyId,
                RefId = response.payableInvoiceRefId ?? string.Empty,
                Status = response.status.ToString(),
                CreatedDate = DateTime.UtcNow,
                MelvivexId = response.melvivexId ?? string.Empty,
                VendorRefId = response.vendorRefId ?? string.Empty,
                VendorCompanyName = response.vendorCompanyName ?? string.Empty,
                TotalAmount = response.totalAmount,
                CurrencyCode = response.currencyCode,
                TaxAmount = response.taxAmount,
                TaxDate = response.taxDate.GetSqlCompatibleDateTime(),
                ShipDate = response.shipDate.GetSqlCompatibleDateTime(),
                SalesOrderNumber = response.salesOrderNumber ?? string.Empty,
                AccountNumber = response.accountNumber ?? string.Empty,
                AdditionalNotes = response.additionalNotes ?? string.Empty,
                Charges = response.charges,
                Description = response.description ?? string.Empty,
                DueDate = response.dueDate.GetSqlCompatibleDateTime(),
                FreeOnboardPoint = response.freeOnBoardPoint ?? string.Empty,
                InvoiceDate = response.invoiceDate.GetSqlCompatibleDateTime(),
                InvoiceNumber = response.invoiceNumber ?? string.Empty,
                PrepaidAmount = response.prepaidAmount,
                Project = response.project ?? string.Empty,
                PurchaseOrderNumber = response.purchaseOrderNumber ?? string.Empty,
                Salesperson = response.salesperson ?? string.Empty,
                ShippingAmount = response.shippingAmount,
                ShippingMethod = response.shippingMethod ?? string.Empty,
                Subtotal = response.subtotal,
                Terms = response.terms ?? string.Empty,
                TradeDiscountAmount = response.tradeDiscountAmount,
                BillToAddressLine1 = response.billTo.address.line1 ?? string.Empty,
                BillToAddressLine2 = response.billTo.address.line2 ?? string.Empty,
                BillToAddressLine3 = response.billTo.address.line3 ?? string.Empty,
                BillToAddressLine4 = response.billTo.address.line4 ?? string.Empty,
                BillToCity = response.billTo.address.city ?? string.Empty,
                BillToStateProvince = response.billTo.address.stateProvince ?? string.Empty,
                BillToPostalCode = response.billTo.address.postalCode ?? string.Empty,
                BillToCountry = response.billTo.address.country ?? string.Empty,
                BillToContactName = response.billTo.contact.name ?? string.Empty,
                BillToPhoneNumber = response.billTo.contact.phoneNumber ?? string.Empty,
                ShipToAddressLine1 = response.shipTo.address.line1 ?? string.Empty,
                ShipToAddressLine2 = response.shipTo.address.line2 ?? string.Empty,
                ShipToAddressLine3 = response.shipTo.address.line3 ?? string.Empty,
                ShipToAddressLine4 = response.shipTo.address.line4 ?? string.Empty,
                ShipToCity = response.shipTo.address.city ?? string.Empty,
                ShipToStateProvince = response.shipTo.address.stateProvince ?? string.Empty,
                ShipToPostalCode = response.shipTo.address.postalCode ?? string.Empty,
                ShipToCountry = response.shipTo.address.country ?? string.Empty,
                ShipToContactName = response.shipTo.contact.name ?? string.Empty,
                ShipToPhoneNumber = response.shipTo.contact.phoneNumber ?? string.Empty,
                RemitToAddressLine1 = response.remitTo.address.line1 ?? string.Empty,
                RemitToAddressLine2 = response.remitTo.address.line2 ?? string.Empty,
                RemitToAddressLine3 = response.remitTo.address.line3 ?? string.Empty,
                RemitToAddressLine4 = response.remitTo.address.line4 ?? string.Empty,
                RemitToCity = response.remitTo.address.city ?? string.Empty,
                RemitToStateProvince = response.remitTo.address.stateProvince ?? string.Empty,
                RemitToPostalCode = response.remitTo.address.postalCode ?? string.Empty,
                RemitToCountry = response.remitTo.address.country ?? string.Empty,
                RemitToContactName = response.remitTo.contact.name ?? string.Empty,
                RemitToPhoneNumber = response.remitTo.contact.phoneNumber ?? string.Empty,
                LineShipToAddressLine1 = li.lineShipTo.address.line1 ?? string.Empty,
                LineShipToAddressLine2 = li.lineShipTo.address.line2 ?? string.Empty,
                LineShipToAddressLine3 = li.lineShipTo.address.line3 ?? string.Empty,
                LineShipToAddressLine4 = li.lineShipTo.address.line4 ?? string.Empty,
                LineShipToCity = li.lineShipTo.address.city ?? string.Empty,
                LineShipToStateProvince = li.lineShipTo.address.stateProvince ?? string.Empty,
                LineShipToPostalCode = li.lineShipTo.address.postalCode ?? string.Empty,
                LineShipToCountry = li.lineShipTo.address.country ?? string.Empty,
                LineBrand = li.brand ?? string.Empty,
                LineCharges = li.charges,
                LineColor = li.color ?? string.Empty,
                LineCountryOfOrigin = li.countryOfOrigin ?? string.Empty,
                LineCustomerItemNumber = li.customerItemNumber ?? string.Empty,
                LineDescription = li.description ?? string.Empty,
                LineFreeOnboardPoint = li.freeOnBoardPoint ?? string.Empty,
                LineLotNumber = li.lotNumber ?? string.Empty,
                LineNumber = li.lineNumber ?? string.Empty,
                LineProject = li.project ?? string.Empty,
                LinePurchaseOrderNumber = li.purchaseOrderNumber ?? string.Empty,
                LinePurchaseOrderLineNumber = li.purchaseOrderLineNumber ?? string.Empty,
                LineQuantity = li.quantity,
                LineSalesOrderNumber = li.salesOrderNumber ?? string.Empty,
                LineSalesOrderLineNumber = li.salesOrderLineNumber ?? string.Empty,
                LineSerialNumber = li.serialNumber ?? string.Empty,
                LineShipDate = li.shipDate.GetSqlCompatibleDateTime(),
                LineShippingAmount = li.shippingAmount,
                LineShippingMethod = li.shippingMethod ?? string.Empty,
                LineSize = li.size ?? string.Empty,
                LineSubtotal = li.subtotal,
                LineTaxAmount = li.taxAmount,
                LineTaxDate = li.taxDate.GetSqlCompatibleDateTime(),
                LineTotalAmount = li.totalAmount,
                LineTradeDiscountAmount = li.tradeDiscountAmount,
                LineUnitOfMeasure = li.unitOfMeasure ?? string.Empty,
                LineUnitPrice = li.unitPrice,
                LineVendorItemNumber = li.vendorItemNumber,
                CustomerCompanyNodeRefId = response.customerCompanyNodeRefId
            }).ToList();
        }

        /// <summary>
        /// Header-only variant for invoices without line items. It returns a one-element list with
        /// the same header and address mapping as the line-item version and leaves every Line
        /// property at T's default. Here CustomerCompanyNodeRefId does fall back to empty, while
        /// billTo, shipTo, remitTo and their address and contact must still be present.
        /// </summary>
        private System.Collections.Generic.IEnumerable<T> GetPayableInvoicesWithoutLineItems<T>(BatchDetail detail, responseExportResultsInvoicesFromVendorV2sInvoiceFromVendorV2 i)
            where T: IPayableInvoice, new()
        {
            var items = new System.Collections.Generic.List<T>();

            var obj = new T
            {
                SyncLogId = detail.SyncLogId,

                OrganizationId = this._edgeAccountingPackageContext.DbCompanyId,
                RefId = i.payableInvoiceRefId ?? string.Empty,
                Status = i.status.ToString(),
                CreatedDate = DateTime.UtcNow,
                MelvivexId = i.melvivexId ?? string.Empty,
                VendorRefId = i.vendorRefId ?? string.Empty,
                VendorCompanyName = i.vendorCompanyName ?? string.Empty,
                TotalAmount = i.totalAmount,
                CurrencyCode = i.currencyCode,
                TaxAmount = i.taxAmount,
                TaxDate = i.taxDate.GetSqlCompatibleDateTime(),
                ShipDate = i.shipDate.GetSqlCompatibleDateTime(),
                SalesOrderNumber = i.salesOrderNumber ?? string.Empty,
                AccountNumber = i.accountNumber ?? string.Empty,
                AdditionalNotes = i.additionalNotes ?? string.Empty,
                Charges = i.charges,
                Description = i.description ?? string.Empty,
                DueDate = i.dueDate.GetSqlCompatibleDateTime(),
                FreeOnboardPoint = i.freeOnBoardPoint ?? string.Empty,
                InvoiceDate = i.invoiceDate.GetSqlCompatibleDateTime(),
                InvoiceNumber = i.invoiceNumber ?? string.Empty,
                PrepaidAmount = i.prepaidAmount,
                Project = i.project ?? string.Empty,
                PurchaseOrderNumber = i.purchaseOrderNumber ?? string.Empty,
                Salesperson = i.salesperson ?? string.Empty,
                ShippingAmount = i.shippingAmount,
                ShippingMethod = i.shippingMethod ?? string.Empty,
                Subtotal = i.subtotal,
                Terms = i.terms ?? string.Empty,
                TradeDiscountAmount = i.tradeDiscountAmount,
                BillToAddressLine1 = i.billTo.address.line1 ?? string.Empty,
                BillToAddressLine2 = i.billTo.address.line2 ?? string.Empty,
                BillToAddressLine3 = i.billTo.address.line3 ?? string.Empty,
                BillToAddressLine4 = i.billTo.address.line4 ?? string.Empty,
                BillToCity = i.billTo.address.city ?? string.Empty,
                BillToStateProvince = i.billTo.address.stateProvince ?? string.Empty,
                BillToPostalCode = i.billTo.address.postalCode ?? string.Empty,
                BillToCountry = i.billTo.address.country ?? string.Empty,
                BillToContactName = i.billTo.contact.name ?? string.Empty,
                BillToPhoneNumber = i.billTo.contact.phoneNumber ?? string.Empty,
                ShipToAddressLine1 = i.shipTo.address.line1 ?? string.Empty,
                ShipToAddressLine2 = i.shipTo.address.line2 ?? string.Empty,
                ShipToAddressLine3 = i.shipTo.address.line3 ?? string.Empty,
                ShipToAddressLine4 = i.shipTo.address.line4 ?? string.Empty,
                ShipToCity = i.shipTo.address.city ?? string.Empty,
                ShipToStateProvince = i.shipTo.address.stateProvince ?? string.Empty,
                ShipToPostalCode = i.shipTo.address.postalCode ?? string.Empty,
                ShipToCountry = i.shipTo.address.country ?? string.Empty,
                ShipToContactName = i.shipTo.contact.name ?? string.Empty,
                ShipToPhoneNumber = i.shipTo.contact.phoneNumber ?? string.Empty,
                RemitToAddressLine1 = i.remitTo.address.line1 ?? string.Empty,
                RemitToAddressLine2 = i.remitTo.address.line2 ?? string.Empty,
                RemitToAddressLine3 = i.remitTo.address.line3 ?? string.Empty,
                RemitToAddressLine4 = i.remitTo.address.line4 ?? string.Empty,
                RemitToCity = i.remitTo.address.city ?? string.Empty,
                RemitToStateProvince = i.remitTo.address.stateProvince ?? string.Empty,
                RemitToPostalCode = i.remitTo.address.postalCode ?? string.Empty,
                RemitToCountry = i.remitTo.address.country ?? string.Empty,
                RemitToContactName = i.remitTo.contact.name ?? string.Empty,
                RemitToPhoneNumber = i.remitTo.contact.phoneNumber ?? string.Empty,
                CustomerCompanyNodeRefId = i.customerCompanyNodeRefId ?? string.Empty
            };

            // The single row is wrapped in a list so that both helpers return the same
            // IEnumerable<T> shape for SelectMany to flatten.
            items.Add(obj);

            return items;
        }
        #endregion Methods
    }
}
