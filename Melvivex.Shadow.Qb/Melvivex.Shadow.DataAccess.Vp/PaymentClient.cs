/*
 * Calls the payments API through an IVpSession. It posts bill payments and voids to the bulk
 * server and reads payments, remittances and payment details from the sync server. Every method
 * checks IsSuccessStatusCode; on failure it records the status in Telemetry and throws
 * VpApiErrorException with the ErrorResponse parsed from the body. Successful reads unwrap the
 * MelvivexWebResponse envelope and return the data in a VpResponse; only SendPaymentsToMelvivex
 * sets the status code on its VpResponseInfo. ListPayments hands its date range to DateChunker and
 * pages through each sub-range, gathering everything into one list.
 */
namespace Melvivex.Shadow.DataAccess.Vp
{
    using Api;
    using Core.Diagnostics;
    using Core.Extensions;
    using Core.Services;
    using Domain.Vp.DataModel;
    using Domain.Vp.Properties;
    using Domain.Vp.Services;
    using Newtonsoft.Json;
    using Properties;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RalveVio.Core.VpAuth;

    public class PaymentClient : IPaymentsService
    {
        private readonly IVpSession _session;
        /// <summary>
        /// Both post addresses are resolved from Settings once, when the client is built.
        /// </summary>
        private readonly Uri _sendBillPaymentsUri = new Uri(Settings.Default.BulkServer, Settings.Default.SendPaymentsUri);
        private readonly Uri _voidSettlementUri = new Uri(Settings.Default.BulkServer, Settings.Default.VoidPaymentUri);
        /// <summary>
        /// Sent as the page size on each list request and also used as the threshold for spotting
        /// the last page.
        /// </summary>
        private const int PaymentsPageSize = 500;

        public PaymentClient(IVpSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Posts the whole batch in one request and returns the per-item results the server sends
        /// back.
        /// </summary>
        public VpResponse<IEnumerable<PostPaymentResponseResource>> SendPaymentsToMelvivex(
            IEnumerable<PostPaymentResource> payment)
        {  
            var response = _session.PostAsJson(_sendBillPaymentsUri.AbsoluteUri, payment);
            // The body is read before the status check and is used only on success.
            var content = response.Content.ReadAsStringAsync().Result;

            if (!response.IsSuccessStatusCode)
            {
                // We got a return but it was a failure.
                Telemetry.Error(response.StatusCode.ToString());
                var errorObj = JsonConvert.DeserializeObject<ErrorResponse>(response.Content.ReadAsStringAsync().Result);
                throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, errorObj);
            }

            // If we got here, it was a success.
            var responseInfo = new VpResponseInfo
            {
                StatusCode = response.StatusCode.ToString()
            };

            // The success body is expected to be a JSON array of PostPaymentResponseResource.
            var result_list = JsonConvert.DeserializeObject<List<PostPaymentResponseResource>>(content);
            var relationshipResponse = new VpResponse<IEnumerable<PostPaymentResponseResource>>(responseInfo, result_list);

            return relationshipResponse;
        }

        /// <summary>
        /// Posts a void request; it returns nothing and signals failure only by throwing.
        /// </summary>
        public void VoidPaymentInMelvivex(PaymentVoidResource voidPaymentRequest)
        {
            var response = _session.PostAsJson(_voidSettlementUri.AbsoluteUri, voidPaymentRequest);
            if (!response.IsSuccessStatusCode)
            {
                Telemetry.Error(response.StatusCode.ToString());
                var errorObj = JsonConvert.DeserializeObject<ErrorResponse>(response.Content.ReadAsStringAsync().Result);
                throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, errorObj);
            }
        }

        /// <summary>
        /// Lists payments from the last maxAge days, page by page within each date chunk, all joined
        /// into a single list.
        /// </summary>
        public VpResponse<IEnumerable<PaymentData>> ListPayments(int maxAge)
        {
            var results = new List<PaymentData>();

            // DateChunker is given the span from maxAge days ago to now and a callback taking a
            // start and end date. Every run of the callback appends to the same results list.
            DateChunker.ChunkDates(
                DateTime.Now.SubtractDays(maxAge).ToLocalTime(), // doing this because filters use this as the date scale
                DateTime.Now,
                (startDate, endDate) =>
                {
                    // Each chunk is read page by page, up to 500 payments a page, from page 1.
                    var currentPage = 1;

                    // The loop ends on a short page or an exception. For example, 1,200 payments
                    // give pages of 500, 500 and 200, and the third page stops it; exactly 1,000
                    // needs a fourth, empty page.
                    while (true)
                    {
                        // This read goes to SyncServer, not BulkServer. The template receives
                        // start, end, the All status filter, maxAge, page and page size as format
                        // arguments 0 to 5.
                        var uri =
                            new Uri(CommonSettings.Default.SyncServer,
                                string.Format(Settings.Default.ListPaymentsUri, startDate, endDate, PaymentsStatusFilter.All, maxAge,
                                    currentPage, PaymentsPageSize));

                        var response = _session.Get(uri);
                        if (!response.IsSuccessStatusCode)
                        {
                            Telemetry.Error(response.StatusCode.ToString());
                            var errorObj = JsonConvert.DeserializeObject<ErrorResponse>(response.Content.ReadAsStringAsync().Result);
                            throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, errorObj);
                        }

                        var melvivexWebResponse = JsonConvert
                            .DeserializeObject<MelvivexWebResponse<QueryResponse<PaymentData>>>(response.Content.ReadAsStringAsync().Result);

                        // Materialised as an array so its length can be compared with the page
                        // size.
                        var responseAsData = melvivexWebResponse.Response.Items.ToArray();
                        results.AddRange(responseAsData);

                        // A page shorter than PaymentsPageSize is taken as the chunk's last one.
                        if (responseAsData.Length < PaymentsPageSize)
                        {
                            break;
                        }

                        currentPage++;
                    }
                }
            );

            // No status code is recorded for this combined result.
            var responseInfo = new VpResponseInfo();

            return new VpResponse<IEnumerable<PaymentData>>(responseInfo, results);
        }

        /// <summary>
        /// Fetches the remittance lines for one settlement in a single request, without paging.
        /// </summary>
        public VpResponse<IEnumerable<RemittanceItem>> GetPaymentRemittance(Guid settlementId)
        {
            var uri = new Uri(CommonSettings.Default.SyncServer, string.Format(Settings.Default.GetPaymentRemittance, settlementId));
            var response = _session.Get(uri);
            if (!response.IsSuccessStatusCode)
            {
                Telemetry.Error(response.StatusCode.ToString());
                var errorObj = JsonConvert.DeserializeObject<ErrorResponse>(response.Content.ReadAsStringAsync().Result);
                throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, errorObj);
            }

            // Items is passed on from the envelope as it was deserialized.
            var responseAsData = JsonConvert
                .DeserializeObject<MelvivexWebResponse<QueryResponse<RemittanceItem>>>(response.Content.ReadAsStringAsync().Result).Response.Items;
            var responseInfo = new VpResponseInfo();
            return new VpResponse<IEnumerable<RemittanceItem>>(responseInfo, responseAsData);
        }

        /// <summary>
        /// Fetches one settlement's details. Here the envelope's Response is the details object
        /// itself rather than a QueryResponse.
        /// </summary>
        public VpResponse<MelvivexPaymentDetails> GetPaymentDetails(Guid settlementId)
        {
            var uri = new Uri(CommonSettings.Default.SyncServer, string.Format(Settings.Default.GetPaymentDetails, settlementId));

            var response = _session.Get(uri);
            if (!response.IsSuccessStatusCode)
            {
                Telemetry.Error(response.StatusCode.ToString());
                var errorObj = JsonConvert.DeserializeObject<ErrorResponse>(response.Content.ReadAsStringAsync().Result);
                throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, errorObj);
            }

            var responseAsData = JsonConvert
                .DeserializeObject<MelvivexWebResponse<MelvivexPaymentDetails>>(response.Content.ReadAsStringAsync().Result).Response;

            var responseInfo = new VpResponseInfo();
            return new VpResponse<MelvivexPaymentDetails>(responseInfo, responseAsData);
        }
    }

}
