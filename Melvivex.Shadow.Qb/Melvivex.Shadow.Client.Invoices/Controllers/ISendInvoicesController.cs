using System.Collections.Generic;
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Invoices.Domain;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    /// <summary>
    /// Responsible for sending all of the provided invoices to the VP API.
    /// Should validate invoices prior to sending them.
    /// </summary>
    public interface ISendInvoicesController
    {
        /// <summary>
        /// Sends the provided invoices to the VP API and provides a collection
        /// of results indicating which invoices succeeded and which failed.
        /// </summary>
        /// <param name="invoices">
        /// The invoices to send to the VP API.
        /// </param>
        /// <param name="validateBeforeSending">
        /// True if the invoices should be sent through the validation process
        /// before sending.  False if the invoices should be considered valid
        /// and sent immediately.
        /// </param>
        /// <returns>
        /// A collection of <see cref="SendInvoiceResult"/> instances whose
        /// items directly correlate with the <paramref name="invoices"/> array
        /// instance.
        /// </returns>
        Task<SendInvoiceResult[]> SendInvoicesAsync(
            IEnumerable<Invoice> invoices, bool validateBeforeSending);
    }
}
