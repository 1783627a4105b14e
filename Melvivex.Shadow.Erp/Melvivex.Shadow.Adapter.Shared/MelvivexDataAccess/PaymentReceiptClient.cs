/*
 * Retrieves payment receipts from a given date up to now. The range is split with DateChunker in
 * UTC, and each chunk is read page by page through the shared session. Chunks are fetched in order
 * and all pages go into one list. Each page and its record count are logged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Melvivex.Api;
using Melvivex.Shadow.Adapter.Shared.Properties;
using Melvivex.Shadow.Core.Services;
using log4net;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public class PaymentReceiptClient : IPaymentReceiptClient
    {
        /// <summary>
        /// Sent as the page size. A page with fewer items than this ends the chunk.
        /// </summary>
        private const int PageSize = 500;

        private readonly IVpSession _session;
        private readonly ILog _log;

        public PaymentReceiptClient(IVpSession session, ILogManager logManager)
        {
            logManager.RequireNotNull("logManager");

            _session = session;
            _log = logManager.GetLogger(GetType());
        }

        public IEnumerable<PaymentReceiptResource> GetPaymentReceipts(DateTime fromDate)
        {
            _log.InfoFormat("GetPaymentReceipts(fromDate={0})", fromDate);

            var results = new List<PaymentReceiptResource>();

            // fromDate is converted to UTC, and ToUniversalTime treats a value of Unspecified kind
            // as local time.
            DateChunker.ChunkDates(fromDate.ToUniversalTime(), DateTime.UtcNow, (startDate, endDate) =>
            {
                // Page numbers start at 1 here, unlike the skip offset used for payments.
                int page = 1;
                while (true)
                {
                    // Short date formatting uses the invariant culture and drops the time, so the
                    // server's date parsing has to accept that format.
                    string formattedFromDate = startDate.ToString("d", CultureInfo.InvariantCulture);
                    string formattedToDate = endDate.ToString("d", CultureInfo.InvariantCulture);

                    var uri = new Uri(Shadow.Core.Settings.Default.WebApiServer,  
                        new Uri(string.Format(Melvivex.Shadow.Adapter.Shared.Properties.Settings.Default.ListPaymentReceiptsUri,
                        formattedFromDate,
                        formattedToDate,
                        page,
                        PageSize), UriKind.Relative));

                    // No status code is checked in this method. Whatever text comes back goes
                    // straight to deserialization.
                    var response = _session.GetString(uri);

                    var resourceCollection = JsonConvert.DeserializeObject<ResourceCollection<PaymentReceiptResource>>(response);
                    // A body that deserializes to null ends this chunk without error.
                    if (resourceCollection == null)
                    {
                        // Terminating condition
                        break;
                    }

                    // The call below is to prevent multiple enumeration.
                    var paymentReceiptResources = resourceCollection.Items.ToArray();
                    _log.InfoFormat("Page {0} retrieved containing {1} records.", page, paymentReceiptResources.Length);
                    results.AddRange(paymentReceiptResources);

                    // For example, 750 receipts in a chunk come back as page 1 with 500 and page 2
                    // with 250, which stops the loop.
                    if (paymentReceiptResources.Length < PageSize)
                    {
                        break;
                    }

                    page++;
                }
            });
            
            return results;
        }
    }
}
