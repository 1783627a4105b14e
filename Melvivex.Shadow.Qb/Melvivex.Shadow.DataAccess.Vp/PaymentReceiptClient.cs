/*
 * Reads payment receipts and their remittance from the bulk server and posts new receipts, all
 * through an IVpSession. Reads take the body through GetString and deserialize it, with no status
 * check in this class. The two list methods fetch up to PageSize items per request and stop on a
 * short page or on a page that deserializes to null. GetPaymentReceipts also splits its date range
 * with DateChunker first. SendReceipt does not throw on a non-success status; it reports the
 * outcome in a ReceivablesPaymentResponse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Melvivex.Api;
using Melvivex.Shadow.Core.Diagnostics;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Domain.Vp.DataModel;
using Melvivex.Shadow.Domain.Vp.Services;
using Newtonsoft.Json;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;
using log4net;
// Alias to avoid ambiguous reference error
using Settings = Melvivex.Shadow.DataAccess.Vp.Properties.Settings;
namespace Melvivex.Shadow.DataAccess.Vp
{
    public class PaymentReceiptClient : IPaymentReceiptService
    {
        /// <summary>
        /// Page size for both list methods and the threshold that marks the last page.
        /// </summary>
        private const int PageSize = 500;
        private readonly ILog _log;
        private readonly IVpSession _session;
        /// <summary>
        /// Resolved once per instance from BulkServer and SyncReceiptsUri.
        /// </summary>
        private readonly Uri _sendPaymentReceiptsUri = new Uri(Settings.Default.BulkServer, Settings.Default.SyncReceiptsUri);

        public PaymentReceiptClient(IVpSession session, ILogManager logManager)
        {
            logManager.RequireNotNull("logManager");
            _session = session;
            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        /// Gathers every receipt from fromDate up to now into one list, sub-range by sub-range and
        /// page by page.
        /// </summary>
        public IEnumerable<PaymentReceiptResource> GetPaymentReceipts(DateTime fromDate)
        {
            _log.InfoFormat("GetPaymentReceipts(fromDate={0})", fromDate);

            var results = new List<PaymentReceiptResource>();
            // The range runs from fromDate converted to local time up to DateTime.UtcNow. Every
            // callback run appends to the shared results list.
            DateChunker.ChunkDates(
                fromDate.ToLocalTime(),
                DateTime.UtcNow,
                (startDate, endDate) =>
                    {
                        var currentPage = 1;

                        while (true)
                        {
                            // Dates are sent as short date strings in the invariant culture, so the
                            // time of day is dropped.
                            var uri =
                                new Uri(Settings.Default.BulkServer,
                                        string.Format(Settings.Default.ListPaymentReceiptsUri, startDate.ToString("d", CultureInfo.InvariantCulture), endDate.ToString("d", CultureInfo.InvariantCulture),
                                                      currentPage, PageSize));

                            // A body that deserializes to null, such as the literal null, ends
                            // paging for this sub-range.
                            var paymentResource = JsonConvert.DeserializeObject<ResourceCollection<PaymentReceiptResource>>(_session.GetString(uri));
                            if (paymentResource == null)
                            {
                                break;
                            }

                            var paymentCases = paymentResource.Items.ToArray();

                            _log.InfoFormat("Page {0} retrieved containing {1} records.", currentPage, paymentCases.Length);
                            results.AddRange(paymentCases);

                            // For example, 1,200 receipts give pages of 500, 500 and 200, and the
                            // third page stops the loop; exactly 500 needs a second, empty page.
                            if (paymentCases.Length < PageSize)
                            {
                                break;
                            }

                            currentPage++;
                        }
                    });

            return results;
        }

        /// <summary>
        /// Returns the deserialized receipt, or null when the body deserializes to null.
        /// </summary>
        public PaymentReceiptResource GetPaymentReceiptDetails(Guid id)
        {
            _log.InfoFormat("GetPaymentReceiptDetails(id={0})", id);

            var uri = new Uri(Settings.Default.BulkServer, string.Format(Settings.Default.GetPaymentReceiptDetailsUri, id));

            var paymentReceipt = JsonConvert.DeserializeObject<PaymentReceiptResource>(_session.GetString(uri));

            return paymentReceipt;
        }

        /// <summary>
        /// Same paging as GetPaymentReceipts, but over one receipt's remittance and without date
        /// sub-ranges.
        /// </summary>
        public IEnumerable<RemittanceResource> GetPaymentReceiptRemittance(Guid id)
        {
            _log.InfoFormat("GetPaymentRemittance(id={0})", id);

            var results = new List<RemittanceResource>();
            var currentPage = 1;

            while (true)
            {
                // The page number and page size are passed so that each pass fetches the next page.
                var uri =
                    new Uri(Settings.Default.BulkServer,
                            string.Format(Settings.Default.GetPaymentReceiptRemittanceUri, id, currentPage, PageSize));

                var remittanceCollection = JsonConvert.DeserializeObject<ResourceCollection<RemittanceResource>>(_session.GetString(uri));

                if (remittanceCollection == null)
                {
                    break;
                }

                var remittanceResources = remittanceCollection.Items.ToArray();

                _log.Info(string.Format("Page {0} retrieved containing {1} records.", currentPage, remittanceResources.Length));
                results.AddRange(remittanceResources);

                if (remittanceResources.Length < PageSize)
                {
                    break;
                }

                currentPage++;
            }

            return results;
        }

        /// <summary>
        /// Posts the receipt and wraps it with the outcome. IsSuccess mirrors the status, and
        /// StatusMessage is the reason phrase on failure or "Success" otherwise.
        /// </summary>
        public ReceivablesPaymentResponse SendReceipt(ReceivablesPaymentModel receipt)
        {
            receipt.RequireNotNull("receipt");

            var response = _session.PostAsJson(_sendPaymentReceiptsUri.AbsoluteUri, receipt);

            var responseModel = new ReceivablesPaymentResponse
                                    {
                                        ReceivablesPayment = receipt,
                                        IsSuccess = response.IsSuccessStatusCode
                                    };

            if (!response.IsSuccessStatusCode)
            {
                // Failure is recorded in Telemetry, then returned rather than thrown.
                Telemetry.Error(response.StatusCode.ToString());

                responseModel.StatusMessage = response.ReasonPhrase;
                return responseModel;
            }

            responseModel.StatusMessage = "Success";
            return responseModel;
        }
    }
}
