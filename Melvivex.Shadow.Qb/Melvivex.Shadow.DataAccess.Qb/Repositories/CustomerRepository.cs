namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GalaSoft.MvvmLight.Messaging;
    using Melvivex.Shadow.Core.Extensions;
    using Melvivex.Shadow.DataAccess.Qb.Core;
    using Melvivex.Shadow.DataAccess.Qb.Messages;
    using Melvivex.Shadow.Domain.Qb;
    using Melvivex.Shadow.Domain.Qb.Repositories;
    using Melvivex.Shadow.Domain.Qb.XmlSchema;
    using RalveVio.Core.CodeContracts;

    /// <summary>
    /// Performs data-access operations for customers.
    /// </summary>
    public class CustomerRepository : ICustomerRepository
    {
        /// <summary>
        /// A session used for creating requests and executing them.
        /// </summary>
        private readonly IQbSession _session;

        /// <summary>
        /// The messenger used for telemetry
        /// </summary>
        private readonly IMessenger _messenger;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerRepository"/> class.
        /// </summary>
        /// <param name="session">A session to be used to communicate with QuickBooks.</param>
        /// <param name="messenger">The messenger used by QB for telemetry</param>
        public CustomerRepository(IQbSession session, IMessenger messenger)
        {
            // Neither dependency is checked here; a null session or messenger only fails when
            // first used.
            _session = session;
            _messenger = messenger;
        }

        /// <summary>
        /// Gets customers based on the given criteria.
        /// </summary>
        /// <param name="criteria">Criteria used to select customers.</param>
        /// <returns>
        /// A list of customers.
        /// </returns>
        public QueryResponse<CustomerRet> Find(CompanyQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");

            // An empty, non-null ID or name list means the caller asked for no customers, so the
            // call returns empty instead of sending an unfiltered query that would return every
            // customer.
            if (AllCustomersFilteredOut(criteria))
            {
                return EmptyQueryResponse<CustomerRet>.Instance;
            }

            // Each filter object must sit at the same index as its CompanyQueryItemsType entry, so
            // the two lists always grow together.
            var filterItems = new List<object>();
            var documentItemsType = new List<CompanyQueryItemsType>();

            if (criteria.FromModifiedTime.HasValue)
            {
                filterItems.Add(criteria.FromModifiedTime.Value.ToQuickBooksDateTimeFormat());
                documentItemsType.Add(CompanyQueryItemsType.FromModifiedDate);
            }

            if (criteria.IsActive.HasValue)
            {
                filterItems.Add(criteria.IsActive.Value ? ActiveStatus.ActiveOnly : ActiveStatus.InactiveOnly);
                documentItemsType.Add(CompanyQueryItemsType.ActiveStatus);
            }

            // An empty ListIds never gets here, because AllCustomersFilteredOut has already
            // returned for it.
            if (criteria.ListIds != null && criteria.ListIds.Any())
            {
                filterItems.AddRange(criteria.ListIds);
                documentItemsType.AddRange(
                    Enumerable.Repeat(CompanyQueryItemsType.ListID, criteria.ListIds.Count()).ToArray());
            }

            if (criteria.FullNames != null)
            {
                filterItems.AddRange(criteria.FullNames);
                documentItemsType.AddRange(
                    Enumerable.Repeat(CompanyQueryItemsType.FullName, criteria.FullNames.Count()));
            }

            var request = new CustomerQueryRqType()
                {
                    RequestId = "0",
                    Items = filterItems.ToArray(),
                    ItemsElementName = documentItemsType.ToArray(),
                    IncludeRetElement = criteria.IncludeRetElement
                };

            try
            {
                // Only the first response item is read; any other response type returns null.
                var response = _session.ExecuteRequest(request).Items[0] as CustomerQueryRsType;
                if (response != null)
                {
                    var status = new ResponseStatus(response);
                    var records = response.CustomerRet ?? new CustomerRet[0];

                    return new QueryResponse<CustomerRet>(status, records);
                }

                return null;
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                // Only the invalid-character error falls back to per-customer fetching; every
                // other COM error is rethrown unchanged.
                if (!comException.Message.Contains("UTFDataFormatException"))
                {
                    throw;
                }

                // A query by ID does not fall back; its error is reported as QuickBooksException
                // so the per-customer loop can handle it.
                if (criteria.ListIds != null)
                {
                    throw new QuickBooksException(comException.Message);
                }

                QuickBooksDataAccessTelemetryMessage msg =
                    new QuickBooksDataAccessTelemetryMessage("InvalidCharInBulkCustomerNames", string.Empty);
                _messenger.Send<QuickBooksDataAccessTelemetryMessage>(msg);

                // if there is an invalid character, we fetch one at a time
                var activeCustomers = FindActiveIds();
                var customers = new List<CustomerRet>();
                foreach (var customerId in activeCustomers)
                {
                    try
                    {
                        // This is a recursive call for one ID. Single throws if the lookup does
                        // not return exactly one customer, and a COM error here is reported as
                        // QuickBooksException.
                        customers.Add(
                            Find(new CompanyQueryCriteria { ListIds = new[] { customerId } }).Single());
                    }
                    catch (QuickBooksException qbException)
                    {
                        // The nested Find reports failures as QuickBooksException, so the
                        // invalid-character text is checked on that exception type here; any other
                        // failure ends the whole fallback.
                        if (!qbException.Message.Contains("UTFDataFormatException"))
                        {
                            throw;
                        }

                        QuickBooksDataAccessTelemetryMessage msg2 = new QuickBooksDataAccessTelemetryMessage(
                            "InvalidCharInCustomerName",
                            customerId);

                        _messenger.Send<QuickBooksDataAccessTelemetryMessage>(msg2);

                        ////mark for deletion; it's not there any more
                        customers.Add(
                            new CustomerRet(customerId, true));
                    }
                }

                // The fallback result uses a default status, because no single response stands for
                // the combined fetches.
                return new QueryResponse<CustomerRet>(new ResponseStatus(), customers);
            }
        }

        private static bool AllCustomersFilteredOut(CompanyQueryCriteria criteria)
        {
            // we weren't asked for any customers, so we return 0
            bool customerIds = criteria.ListIds != null && !criteria.ListIds.Any();
            bool customerNames = criteria.FullNames != null && !criteria.FullNames.Any();

            // Either empty list alone is enough to return no customers, even when the other list
            // has entries.
            var customerCriteriaFilteredOut = customerIds || customerNames;
            return customerCriteriaFilteredOut;
        }

        /// <summary>
        /// Finds all customers IDs that are active
        /// </summary>
        /// <returns>
        /// Query response containing all the active IDs
        /// </returns>
        public IEnumerable<string> FindActiveIds()
        {
            var filterItems = new List<object>();
            var documentItemsType = new List<CompanyQueryItemsType>();

            // Only ListID is requested, which keeps the response small; this makes it the light
            // query the fallback relies on.
            filterItems.Add(ActiveStatus.ActiveOnly);
            documentItemsType.Add(CompanyQueryItemsType.ActiveStatus);

            var request = new CustomerQueryRqType()
            {
                RequestId = "0",
                Items = filterItems.ToArray(),
                ItemsElementName = documentItemsType.ToArray(),
                IncludeRetElement = new [] { "ListID" }
            };

            try
            {
                var response = _session.ExecuteRequest(request).Items[0] as CustomerQueryRsType;
                if (response != null)
                {
                    var status = new ResponseStatus(response);
                    var records = response.CustomerRet ?? new CustomerRet[0];

                    // The IDs come from a deferred Select, so they are projected again each time
                    // the sequence is enumerated.
                    return new QueryResponse<CustomerRet>(status, records).Select(c => c.ListId);
                }
                else
                {
                    return null;
                }
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                // COM errors are rethrown as QuickBooksException with the same message. That lets
                // the fallback loop in Find match on the message text.
                throw new QuickBooksException(comException.Message);
            }
        }

        /// <summary>
        /// Gets all the customers from Quickbooks.
        /// </summary>
        /// <returns>
        /// Customers
        /// </returns>
        public IEnumerable<CustomerRet> GetAllCustomers()
        {
            return this.GetAllCustomers(null);
        }

        /// <summary>
        /// Gets all customers, including inactive ones, and the elements specified in includeRetElement
        /// </summary>
        /// <param name="includeRetElement">Optional - a string indicating which fields you are interested in</param>
        /// <returns>
        /// Collection of customers
        /// </returns>
        public IEnumerable<CustomerRet> GetAllCustomers(string[] includeRetElement)
        {
            // Active and inactive customers are queried separately and then merged, so each query
            // is one ActiveStatus filter.
            var activeCustomers =
                this.Find(
                    new CompanyQueryCriteria
                        {
                            IsActive = true,
                            IncludeRetElement = includeRetElement
                        });
            var inactiveCustomers =
                this.Find(
                    new CompanyQueryCriteria
                        {
                            IsActive = false,
                            IncludeRetElement = includeRetElement
                        });

            // Union removes duplicates using CustomerRet's equality. Find can return null, and a
            // null result here makes Union throw.
            return activeCustomers.Union(inactiveCustomers);
        }

        /// <summary>
        /// Adds a customer.
        /// </summary>
        /// <param name="customerAdd">Customer to be added.</param>
        /// <returns>
        /// The result of the add operation.
        /// </returns>
        public CustomerRet Add(CustomerAdd customerAdd)
        {
            customerAdd.RequireNotNull("customerAdd");
            
            // so what if we're silently changing someone's contact info? DECENCY TRUMPS TRUTH
            TruncateFields(customerAdd);
            
            var request = new CustomerAddRqType { RequestId = "0", CustomerAdd = customerAdd };
            var response = _session.ExecuteRequest(request);

            var result = response.Items.Single() as CustomerAddRsType;
            result.EnsureNotNull("result");

            // The idea here is that throwing will simulate what would happen if the request threw a COM Exception.
            // Function callers which are interested in "part failures" will need to use the richer API which returns
            // the part failures rather than throwing. This will at least partially iron out the differences in 
            // behavior between the new # of response types API & the legacy 1 response type API.
            if (result.StatusSeverity == "Error")
            {
                // The status code is passed along with the message, so callers can tell which kind
                // of rejection occurred.
                throw new QuickBooksException(result.StatusMessage, result.StatusCode);
            }

            return result.CustomerRet;
        }

        /// <summary>
        /// This mutates the caller's object. Address fields are truncated only when a
        /// BillAddress is present.
        /// </summary>
        private void TruncateFields(CustomerAdd customerAdd)
        {
            customerAdd.Name = StringExtensions.TruncateWithEllipsis(customerAdd.Name, 41);
            customerAdd.CompanyName = StringExtensions.TruncateWithEllipsis(customerAdd.CompanyName, 41);
            customerAdd.Salutation = StringExtensions.TruncateWithEllipsis(customerAdd.Salutation, 15);
            customerAdd.FirstName = StringExtensions.TruncateWithEllipsis(customerAdd.FirstName, 25);
            customerAdd.MiddleName = StringExtensions.TruncateWithEllipsis(customerAdd.MiddleName, 5);
            customerAdd.LastName = StringExtensions.TruncateWithEllipsis(customerAdd.LastName, 25);
            customerAdd.Phone = StringExtensions.TruncateWithEllipsis(customerAdd.Phone, 21);
            customerAdd.AltPhone = StringExtensions.TruncateWithEllipsis(customerAdd.AltPhone, 21);
            customerAdd.Fax = StringExtensions.TruncateWithEllipsis(customerAdd.Fax, 21);
            customerAdd.Email = StringExtensions.TruncateWithEllipsis(customerAdd.Email, 1023);
            customerAdd.Contact = StringExtensions.TruncateWithEllipsis(customerAdd.Contact, 41);
            customerAdd.AccountNumber = StringExtensions.TruncateWithEllipsis(customerAdd.AccountNumber, 99);
            customerAdd.Notes = StringExtensions.TruncateWithEllipsis(customerAdd.Notes, 4095);

            if (customerAdd.BillAddress == null)
            {
                return;
            }

            customerAdd.BillAddress.Address1 = StringExtensions.TruncateWithEllipsis(customerAdd.BillAddress.Address1, 41);
            customerAdd.BillAddress.Address2 = StringExtensions.TruncateWithEllipsis(customerAdd.BillAddress.Address2, 41);
            customerAdd.BillAddress.Address3 = StringExtensions.TruncateWithEllipsis(customerAdd.BillAddress.Address3, 41);
            customerAdd.BillAddress.Address4 = StringExtensions.TruncateWithEllipsis(customerAdd.BillAddress.Address4, 41);
            customerAdd.BillAddress.Address5 = StringExtensions.TruncateWithEllipsis(customerAdd.BillAddress.Address5, 41);
            customerAdd.BillAddress.City = StringExtensions.TruncateWithEllipsis(customerAdd.BillAddress.City, 31);
            customerAdd.BillAddress.StateOrProvince = StringExtensions.TruncateWithEllipsis(customerAdd.BillAddress.StateOrProvince, 21);
            customerAdd.BillAddress.PostalCode = StringExtensions.TruncateWithEllipsis(customerAdd.BillAddress.PostalCode, 13);
            customerAdd.BillAddress.Country = StringExtensions.TruncateWithEllipsis(customerAdd.BillAddress.Country, 31);
        }
    }
}
