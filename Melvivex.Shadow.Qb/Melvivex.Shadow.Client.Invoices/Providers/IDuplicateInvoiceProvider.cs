using System.Collections.Generic;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Invoices.Providers
{
    /// <summary>
    /// Responsible for checking against the data store to determine if invoices
    /// are exist in the data store.
    /// </summary>
    public interface IDuplicateInvoiceProvider
    {
        /// <summary>
        /// Performs a data store query to determine which invoices already
        /// exist in the data base.
        /// </summary>
        /// <param name="uniqueInvoiceIdentifiers">
        /// The unique identifiers to match against the database.
        /// </param>
        /// <returns>
        /// The invoices that already exist.
        /// </returns>
        IInvoiceHeader[] GetExistingInvoices(
            IEnumerable<IInvoiceHeader> uniqueInvoiceIdentifiers);
    }
}
