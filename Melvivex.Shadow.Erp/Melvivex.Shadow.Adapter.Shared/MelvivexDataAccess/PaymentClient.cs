/*
 * Lists payments in a window ending now. DateChunker splits the window into chunks, and each chunk
 * is paged through from the sync server, not the web API server. Every page is one GET through the
 * shared session and is appended to a single list. A failed status throws with the server's error
 * body, and the combined list is returned in a VpResponse with empty info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Melvivex.Api;
using Melvivex.Extensions;
using Melvivex.Shadow.Adapter.Shared.Properties;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Core.Extensions;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public class PaymentClient : IPaymentClient
    {
        private readonly IVpSession _session;
        /// <summary>
        /// Sent to the service as the page size (take); each date chunk is read page by page, skipping
        /// the rows already read.
        /// </summary>
        private const int PaymentsPageSize = 500;

        public PaymentClient(IVpSession session)
        {
            _session = session;
        }

        public VpResponse<IEnumerable<PaymentData>> ListPayments(int maxAge)
        {
            var results = new List<PaymentData>();

            DateChunker.ChunkDates(DateTime.Now.SubtractDays(maxAge), DateTime.Now, (startDate, endDate) =>
            {

                // Each chunk is read page by page, up to PaymentsPageSize payments a page, from skip 0.
                var skip = 0;

                while (true)
                {
                    // The template's placeholders are start, end, status filter, maxAge, page size
                    // and skip, in that order, so maxAge goes in alongside the chunk bounds.
                    var uri = new Uri(
                        Shadow.Core.Settings.Default.SyncServer,
                        new Uri(
                            string.Format(
                                Melvivex.Shadow.Adapter.Shared.Properties.Settings.Default.ListPaymentsUri,
                                startDate,
                                endDate,
                                PaymentsStatusFilter.All,
                                maxAge,
                                PaymentsPageSize,
                                skip),
                            UriKind.Relative));

                    HttpResponseMessage response = _session.Get(uri);

                    IEnumerable<PaymentData> items;
                    if (!response.IsSuccessStatusCode)
                    {
                        var error = JsonConvert.DeserializeObject<Melvivex.Api.ErrorResponse>(response.Content.ReadAsStringAsync().Result);

                        throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, error);
                    }

                    // This body is wrapped in MelvivexWebResponse, so the items sit under
                    // Response. The Success flag is not read.
                    var queryResponse = JsonConvert.DeserializeObject<MelvivexWebResponse<QueryResponse<PaymentData>>>(response.Content.ReadAsStringAsync().Result);
                    items = queryResponse.Response.Items;

                    results.AddRange(items);

                    // A page shorter than PaymentsPageSize is taken as the chunk's last one.
                    if (items.Count() < PaymentsPageSize)
                    {
                        break;
                    }

                    // For example, 1,200 payments in one chunk are read at skip 0, 500 and 1000,
                    // and the last page of 200 ends the loop. Exactly 500 payments take a second
                    // request that returns 0 items.
                    skip += PaymentsPageSize;
                }
            });

            return new VpResponse<IEnumerable<PaymentData>>(new VpResponseInfo(), results);
        }
    }
}
