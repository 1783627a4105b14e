namespace Melvivex.Shadow.Edge.ExportToEdgeTables
{
    using System.Xml;    
    using Logging;
    using Shadow.Edge.DataAccess;

    /// <summary>
    /// Writes parsed invoices into the local tables. The two flags gate inserting new payables and
    /// replacing existing ones separately, so both false means neither is written.
    /// </summary>
    public interface IPayableInvoiceExporter
    {
        /// <summary>
        /// Exports the payable invoices, using canSyncUpdates to determine wether the exporter should be replace
        /// existing invoices.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="detail">The detail.</param>
        /// <param name="canSyncNewPayables">if set to <c>true</c> [can sync new payables].</param>
        /// <param name="canSyncPayableUpdates">if set to <c>true</c> [can sync payable updates].</param>
        /// <returns></returns>
        EntityExportSummary ExportPayableInvoices(XmlReader reader, BatchDetail detail, bool canSyncNewPayables, bool canSyncPayableUpdates);
    }
}
