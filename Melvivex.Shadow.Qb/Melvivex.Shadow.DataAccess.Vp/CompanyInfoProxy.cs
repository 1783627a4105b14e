/*
 * Reads company data from the remote service through the injected session. ListPaymentAccounts
 * fetches enabled payment accounts from the sync server. Vendor and customer listings are pulled
 * page by page from the bulk server by one shared loop, which projects each returned item onto its
 * vendor or customer relationship. ListPaymentAccounts blocks the calling thread while it reads
 * the response body.
 */
namespace Melvivex.Shadow.DataAccess.Vp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using Domain.Vp.DataModel;
    using Domain.Vp.Properties;
    using Domain.Vp.Services;
    using Newtonsoft.Json;
    using Properties;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.VpAuth;

    /// <summary>
    ///     Provides web API access to retrieve information about companies.
    /// </summary>
    public class CompanyInfoProxy : ICompanyInfoService
    {
        /// <summary>
        /// Pages here start at 1, and the relationship is written as the enum name, so page 2 of
        /// vendors becomes "/companies/sync?page=2&amp;pageSize=500&amp;relationship=Vendor".
        /// </summary>
        private const string UriTemplate = "/companies/sync?page={0}&pageSize={1}&relationship={2}";
        private const int PageSize = 500;
        /// <summary>
        /// Combined once per instance from the configured sync server base and a fixed relative
        /// path.
        /// </summary>
        private readonly Uri _paymentAccountsUri = new Uri(CommonSettings.Default.SyncServer, "/account/get/syncaccounts/enabled?filter=enabled");
        private readonly IVpSession _session;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CompanyInfoProxy" /> class.
        ///     Initializes the new instance of <see cref="CompanyInfoProxy" />.
        /// </summary>
        /// <param name="session"><see cref="IVpSession" /> implementation.</param>
        public CompanyInfoProxy(IVpSession session)
        {
            _session = session;
        }

        /// <summary>
        /// The status is not checked. A failing status reaches the caller through the status code
        /// and reason phrase, and the payload is null when the body does not deserialize into the
        /// wrapper.
        /// </summary>
        public VpResponse<MelvivexAccountsResponse> ListPaymentAccounts()
        {
            var response = _session.Get(_paymentAccountsUri);

            // Result blocks until the whole body has been read as a string.
            var content = response.Content.ReadAsStringAsync().Result;

            var deserializationResult = JsonConvert.DeserializeObject<MelvivexWebResponse<MelvivexAccountsResponse>>(content);

            var webResponse = new VpResponseInfo
            {
                StatusCode = response.StatusCode.ToString(),
                StatusDescription = response.ReasonPhrase
            };

            var webResult = deserializationResult?.Response;

            return new VpResponse<MelvivexAccountsResponse>(webResponse, webResult);
        }

        /// <summary>
        ///     Lists all vendor companies in Melvivex.
        /// </summary>
        /// <returns>The list of vendor companies.</returns>
        public IEnumerable<Vendor> ListVendors()
        {
            return GetCompanyList(RelationshipType.Vendor, i => i.Relationships.Vendor);
        }

        /// <summary>
        ///     Lists all customer companies in Melvivex.
        /// </summary>
        /// <returns>The list of customer companies.</returns>
        public IEnumerable<MelvivexCustomer> ListCustomers()
        {
            return GetCompanyList(RelationshipType.Customer, i => i.Relationships.Customer);
        }

        /// <summary>
        /// Requests pages until the body deserializes to null or a page holds fewer than PageSize
        /// items. With 1,200 companies, pages 1 and 2 return 500 each and page 3 returns 200, so
        /// the loop stops after three requests. With exactly 1,000, a third request returns 0 items
        /// and ends the loop.
        /// </summary>
        private IEnumerable<T> GetCompanyList<T>(RelationshipType relationshipType, Func<Item, T> relationshipMap)
        {
            var resultList = new List<T>();

            var page = 1;
            while (true)
            {
                var listCompaniesUri = new Uri(Settings.Default.BulkServer,
                    new Uri(
                        string.Format(UriTemplate, page, PageSize,
                            relationshipType), UriKind.Relative));

                var responseString = _session.GetString(listCompaniesUri);

                var listResponse = JsonConvert.DeserializeObject<ListResponse>(responseString);

                if (listResponse == null)
                {
                    break;
                }

                var companies = listResponse.Items;
                // Items are appended in page order, each reduced by relationshipMap to the
                // relationship object the caller asked for.
                resultList.AddRange(companies.Select(i => relationshipMap(i)));

                if (companies.Count < PageSize)
                {
                    break;
                }

                page++;
            }

            return resultList;
        }

        /// <summary>
        /// string.Format calls ToString on this value, so the query carries "Vendor" or "Customer"
        /// rather than a number.
        /// </summary>
        private enum RelationshipType
        {
            Vendor,
            Customer
        }
    }
}
