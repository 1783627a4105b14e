/*
 * Fetches open payables from the web API over a window that ends now. DateChunker splits the
 * window into 100-day chunks, and each chunk gets one GET through the shared session. A successful
 * response is deserialized as a QueryResponse, and its items are appended in chunk order. A failed
 * status throws with the server's error body, which drops every item gathered so far.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Melvivex.Extensions;
using Melvivex.Shadow.Adapter.Shared.Properties;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Core.Extensions;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public class PayablesClient : IPayablesClient
    {
        private readonly IVpSession _session;

        /// <summary>
        /// string.Format renders this enum by member name (AllOpen, not 1), so the query string
        /// carries the name.
        /// </summary>
        public enum PayableStatusFilter
        {
            All = 0,
            AllOpen = 1,
            AllClosed = 2,
            EarlyPay = 3,
            New = 4,
            InReview = 5,
            Approved = 6,
            Scheduled = 7,
            Overdue = 8,
            Draft = 9,
            Disputed = 10,
            Void = 11,
            Closed = 12,
            Mailbox = 13,
            AccountsPayableInbox = 14
        }

        public PayablesClient(IVpSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Fetches all open payables for the last maxAge days, 100 days per request, and concatenates
        /// them in order.
        /// </summary>
        public VpResponse<IEnumerable<QueryPayablesResponseData>> ListOpenPayables(int maxAge)
        {
            var results = new List<QueryPayablesResponseData>();

            DateChunker.ChunkDates(DateTime.Now.SubtractDays(maxAge), DateTime.Now, (startDate, endDate) =>
            {
                // The relative template takes filter, start and end as placeholders 0, 1 and 2.
                // The dates are formatted with the current culture's default DateTime format.
                var uri = new Uri(Shadow.Core.Settings.Default.WebApiServer, new Uri(
                    string.Format(Melvivex.Shadow.Adapter.Shared.Properties.Settings.Default.ListPayablesUri, PayableStatusFilter.AllOpen, startDate, endDate), UriKind.Relative));

                HttpResponseMessage response = _session.Get(uri);

                IEnumerable<QueryPayablesResponseData> items;
                if (!response.IsSuccessStatusCode)
                {
                    // .Result blocks synchronously until the error body has been read.
                    var error = JsonConvert.DeserializeObject<Melvivex.Api.ErrorResponse>(response.Content.ReadAsStringAsync().Result);

                    throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, error);
                }
                else
                {
                    var queryPayableResponse = JsonConvert.DeserializeObject<QueryResponse<QueryPayablesResponseData>>(
                        response.Content.ReadAsStringAsync().Result);

                    items = queryPayableResponse.Items;
                }

                // AddRange throws if a body deserializes with null Items.
                results.AddRange(items);
            });

            // StatusCode and StatusDescription are left unset, because failures surface as
            // exceptions instead.
            return new VpResponse<IEnumerable<QueryPayablesResponseData>>(new VpResponseInfo(), results);
        }
    }
}
