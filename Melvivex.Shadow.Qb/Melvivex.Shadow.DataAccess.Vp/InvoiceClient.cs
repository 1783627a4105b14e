/*
 * Connects invoice sync to the remote invoice API. Reads go through GetInvoices, which splits a
 * date span with DateChunker, pages through each chunk and drops disputed invoices. Detail lookups
 * fetch a single invoice by id and document type. Writes map domain objects to request resources
 * and post them as JSON. On a non-success status the write methods log the status code to
 * telemetry, deserialize the error body and throw VpApiErrorException. Every URI joins a
 * configured server base with a relative path.
 */
namespace Melvivex.Shadow.DataAccess.Vp
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net.Http;
    using AutoMapper;
    using Core.Diagnostics;
    using Core.Services;
    using Domain.Sync;
    using Domain.Vp.DataModel;
    using Domain.Vp.Services;
    using Newtonsoft.Json;
    using Properties;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;
    using RalveVio.Core.VpAuth;
    using VpInvoice = Domain.Sync.Invoice;

    /// <summary>
    ///     Class InvoiceClient.
    /// </summary>
    public class InvoiceClient : IInvoiceService
    {
        private readonly IVpSession _vpSession;
        private const int PageSize = 500;
        /// <summary>
        /// The placeholders are not in argument order. {4} takes the lower-cased document type as
        /// the path root, {0} and {1} the chunk dates, {2} the skip count and {3} the take count.
        /// </summary>
        private const string InvoicesUriTemplate = "/{4}/listSync?Status=All&BeginDate={0}&EndDate={1}&Skip={2}&Take={3}";
        /// <summary>
        /// {1} takes the enum name of the document type, for example "Payable" or "Receivable".
        /// </summary>
        private const string InvoiceDetailsUriTemplate = "/api/invoices/{0}?DocumentType={1}&includeDetails=True";
        private readonly log4net.ILog _log;

        /// <summary>
        ///     Initializes a new instance of the <see cref="InvoiceClient" /> class.
        ///     Initializes an instance of <see cref="InvoiceClient" />.
        /// </summary>
        /// <param name="vpSession">
        ///     The VP session.
        /// </param>
        /// <param name="logManager">
        ///     The log Manager.
        /// </param>
        public InvoiceClient(IVpSession vpSession, ILogManager logManager)
        {
            _vpSession = vpSession;
            logManager.RequireNotNull("logManager");
            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        ///     Gets the invoice identifiers asynchronous.
        /// </summary>
        /// <param name="beginDate">
        ///     The begin date.
        /// </param>
        /// <returns>
        ///     IEnumerable{IInvoiceHeader}.
        /// </returns>
        /// <exception cref="VpApiErrorException">Thrown when the service reports a failure.</exception>
        public IInvoiceHeader[] GetInvoiceIdentifiers(DateTime beginDate)
        {
            _log.Info($"GetInvoiceIdentifiersAsync : {beginDate}");

            // Only payables are read. A void invoice gets the shared void memo from the string
            // resources instead of its own memo, and the customer carries only the address book
            // id.
            var invoicesAsPayables = GetInvoices(beginDate, InvoiceDocumentType.Payables, i => new VpInvoice
            {
                InvoiceNumber = i.InvoiceNumber,
                Customer = new Customer { Id = i.AddressBookId },
                Id = i.Id,
                BalanceRemaining = i.Balance,
                TotalAmount = i.InvoiceAmount,
                Memo = i.Status.FlaggedValue == InvoiceDisplayStatus.Void ? Client.StringResources.Properties.PublicResources.QuickBooksVoidMemo : i.Memo
            }).ToArray();

            return invoicesAsPayables;
        }
        /// <summary>
        ///     Voids the bills.
        /// </summary>
        /// <param name="bills">
        ///     The bill.
        /// </param>
        /// <exception cref="VpApiErrorException">
        ///     Thrown when the request is not successful.
        /// </exception>
        public void VoidBills(List<Bill> bills)
        {
            bills.RequireNotNull("bills");
            _log.Info($"{"VoidBills"}Async called with bill count: {bills.Count}");
            // Bills whose Id is Guid.Empty are left out. If every bill has an empty Id, a request
            // with an empty list is still posted.
            var voidBillsRequest = new PayablesBatchVoidResource(bills.Where(x => x.Id != Guid.Empty).Select(x => x.Id).ToList())
            {
                Justification = "Syncing QuickBooks voided bills"
            };
            var uri = new Uri(Settings.Default.BulkServer,
                new Uri(Settings.Default.VoidBillsUri, UriKind.Relative));
            var response = _vpSession.PostAsJson(uri.AbsoluteUri, voidBillsRequest);

            if (!response.IsSuccessStatusCode)
            {
                Telemetry.Error(response.StatusCode.ToString());
                // The error body is read synchronously. Json.NET returns null for an empty body,
                // so the exception can carry a null error.
                var apiError = JsonConvert.DeserializeObject<Api.ErrorResponse>(response.Content.ReadAsStringAsync().Result);

                throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, apiError);
            }
        }
        /// <summary>
        ///     Syncs the bills.
        /// </summary>
        /// <param name="request">
        ///     The request.
        /// </param>
        /// <returns>
        ///     The sync responses.
        /// </returns>
        /// <exception cref="VpApiErrorException">
        ///     Thrown when the request is not successful.
        /// </exception>
        public SyncBillResponse[] SyncBills(Bill[] request)
        {
            // Uses the static AutoMapper Mapper, which must already hold a Bill to SyncBillRequest
            // mapping when this runs.
            var syncBillRequest = Mapper.Map<SyncBillRequest[]>(request);
            _log.Info($"SyncBillsAsync called with bill count: {syncBillRequest.Count()}");
            var uri = new Uri(
                Settings.Default.BulkServer,
                new Uri(Settings.Default.SyncBillsUri, UriKind.Relative));
            var response = _vpSession.PostAsJson(uri.AbsoluteUri, syncBillRequest);

            if (!response.IsSuccessStatusCode)
            {
                Telemetry.Error(response.StatusCode.ToString());
                var apiError = JsonConvert.DeserializeObject<Api.ErrorResponse>(response.Content.ReadAsStringAsync().Result);

                throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, apiError);
            }
            // The body is read only after the success check. The result array comes straight from
            // the response JSON, with no check against the number of bills sent.
            return JsonConvert.DeserializeObject<SyncBillResponse[]>(response.Content.ReadAsStringAsync().Result);
        }
        /// <summary>
        ///     Gets the payable invoice details.
        /// </summary>
        /// <param name="melvivexInvoiceId">
        ///     The melvivex invoice id.
        /// </param>
        /// <returns>
        ///     The invoice details.
        /// </returns>
        public InvoiceModel GetPayableInvoiceDetails(Guid melvivexInvoiceId)
        {
            _log.Info($"Retrieving payable invoice details for invoice id: {melvivexInvoiceId}");

            return GetInvoiceDetails(melvivexInvoiceId, InvoiceDocumentType.Payable);
        }

        /// <summary>
        ///     Gets the receivable invoice details.
        /// </summary>
        /// <param name="melvivexInvoiceId">
        ///     The melvivex invoice id.
        /// </param>
        /// <returns>
        ///     The invoice details.
        /// </returns>
        public InvoiceModel GetReceivableInvoiceDetails(Guid melvivexInvoiceId)
        {
            _log.Info($"Retrieving receivable invoice details for invoice id: {melvivexInvoiceId}");

            return GetInvoiceDetails(melvivexInvoiceId, InvoiceDocumentType.Receivable);
        }

        IEnumerable<InvoiceResource> IInvoiceService.GetOpenInvoices(DateTime fromDate, InvoiceDocumentType type)
        {
            // The query always uses InvoiceDocumentType.Open whatever type is passed, and the
            // identity mapper returns each InvoiceResource unchanged.
            return GetInvoices(fromDate, InvoiceDocumentType.Open, i => i);
        }

        public void VoidInvoices(List<Invoice> invoices)
        {
            invoices.RequireNotNull("invoices");
            // As with bills, invoices with an empty Id are filtered out before the batch void
            // request is built.
            var voidInvoicesRequest = new ReceivablesBatchVoidResource(invoices.Where(x => x.Id != Guid.Empty).Select(x => x.Id).ToList())
            {
                Justification = "Syncing QuickBooks voided invoices"
            };
            var uri = new Uri(Settings.Default.BulkServer,
                new Uri(Settings.Default.VoidInvoicesUri, UriKind.Relative));
            var response = _vpSession.PostAsJson(uri.AbsoluteUri, voidInvoicesRequest);

            if (!response.IsSuccessStatusCode)
            {
                Telemetry.Error(response.StatusCode.ToString());
                var apiError = JsonConvert.DeserializeObject<Api.ErrorResponse>(response.Content.ReadAsStringAsync().Result);

                throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, apiError);
            }
        }

        public void SendInvoice(Invoice invoice)
        {
            invoice.RequireNotNull("invoice");
            var syncInvoiceRequest = Mapper.Map<SyncInvoiceRequest>(invoice);
            var uri = new Uri(
                Settings.Default.BulkServer,
                new Uri(Settings.Default.SendInvoicesUri, UriKind.Relative));
            // The single request is wrapped in a one-element array. On success the Id of the first
            // element in the response list is written back onto the caller's invoice.
            var response = _vpSession.PostAsJson(uri.AbsoluteUri, new[] {syncInvoiceRequest});

            if (response.IsSuccessStatusCode)
            {
                invoice.Id =
                    JsonConvert.DeserializeObject<List<SyncInvoiceResponse>>(response.Content.ReadAsStringAsync().Result)[0].Id;
                return;
            }

            Telemetry.Error(response.StatusCode.ToString());
            var apiError = JsonConvert.DeserializeObject<Api.ErrorResponse>(response.Content.ReadAsStringAsync().Result);

            throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, apiError);
        }

        private InvoiceModel GetInvoiceDetails(Guid melvivexInvoiceId, InvoiceDocumentType invoiceType)
        {
            _log.Info($"Retrieving invoice details for invoice id: {melvivexInvoiceId}");

            var uri = new Uri(
                Settings.Default.BulkServer,
                new Uri(string.Format(InvoiceDetailsUriTemplate, melvivexInvoiceId, invoiceType), UriKind.Relative));

            // The detail body is deserialized directly, with no success envelope, so an empty body
            // yields null.
            return JsonConvert.DeserializeObject<InvoiceModel>(_vpSession.GetString(uri));
        }

        private IEnumerable<T> GetInvoices<T>(DateTime fromDate, InvoiceDocumentType type, Func<InvoiceResource, T> mapper)
        {
            _log.Info($"Retrieving invoices of type: {type}");

            var results = new List<T>();

            // DateChunker gets a span from the begin date converted to local time up to one year
            // after the current UTC time. The callback runs for each sub-range it produces, and
            // all results collect into one list.
            DateChunker.ChunkDates(fromDate.ToLocalTime(), DateTime.UtcNow.AddYears(1), (startDate, endDate) =>
            {
                // Paging uses skip and take here, starting from 0. Page 2 gives
                // Skip=1000&Take=500.
                var page = 0;
                while (true)
                {
                    var uri = new Uri(
                        Settings.Default.SyncServer,
                        new Uri(
                            string.Format(InvoicesUriTemplate, startDate.ToString("d", CultureInfo.InvariantCulture), endDate.ToString("d", CultureInfo.InvariantCulture),
                                page*PageSize, PageSize, type.ToString().ToLower()),
                            UriKind.Relative));
                    var response =
                        JsonConvert.DeserializeObject<RootResponse<InvoiceResource>>(
                            _vpSession.GetString(uri).Replace("partially paid", "PartiallyPaid"));

                    if (response == null)
                    {
                        break;
                    }
                    // An unsuccessful envelope logs each message as its own error, then throws a
                    // single exception whose message joins them all with ";".
                    if (!response.Success)
                    {
                        foreach (var error in response.Messages)
                        {
                            _log.Error(new VpApiErrorException(error.ToString()));
                        }
                        throw new VpApiErrorException(string.Join(";", response.Messages.ToArray()));
                    }

                    // Disputed invoices are filtered out after the page arrives, so the logged
                    // count can be smaller than the page size.
                    var invoices =
                        response.Response.Items.Where(x => x.Status.FlaggedValue != InvoiceDisplayStatus.Disputed).ToArray();
                    _log.InfoFormat("Existing Invoices Page {0} retrieved containing {1} records.", page, invoices.Length);

                    results.AddRange(invoices.Select(i => mapper.Invoke(i)));

                    // The stop test counts the unfiltered Items. A full page of 500 that includes
                    // disputed invoices still leads to another request.
                    if (response.Response.Items.Count < PageSize)
                    {
                        break;
                    }

                    page++;
                }
            });

            return results;
        }

        /// <summary>
        /// Response is not generic, so Items is always a list of InvoiceResource whatever T is.
        /// </summary>
        private class RootResponse<T>
        {
            public bool Success { get; set; }

            public Response Response { get; set; }

            public List<object> Messages { get; set; }
        }

        private class Response
        {
            public List<InvoiceResource> Items { get; set; }
        }
    }
}
