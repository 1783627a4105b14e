namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Melvivex.Shadow.DataAccess.Qb.Core;
    using Melvivex.Shadow.Domain.Qb;
    using Melvivex.Shadow.Domain.Qb.Repositories;
    using Melvivex.Shadow.Domain.Qb.XmlSchema;
    using RalveVio.Core.CodeContracts;

    /// <summary>
    /// A data access object for bills.
    /// </summary>
    public class BillRepository : IBillRepository
    {
        /// <summary>
        /// A session used for creating requests and executing them.
        /// </summary>
        private readonly IQbSession _session;

        /// <summary>
        /// Initializes a new instance of the <see cref="BillRepository"/> class.
        /// </summary>
        /// <param name="session">A session to be used to communicate with QuickBooks.</param>
        public BillRepository(IQbSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Selects bills based on the given criteria.
        /// </summary>
        /// <param name="criteria">Criteria used to select bills.</param>
        /// <returns>
        /// A collection of bills.
        /// </returns>
        public QueryResponse<BillRet> Select(BillQueryCriteria criteria)
        {
            // Criteria must not be null; every filter below reads from it, so a null request fails
            // here before any query is built.
            criteria.RequireNotNull("criteria");

            // If there is a criteria for filtering on transaction IDs and there are no transaction IDs, skip the query - 
            // otherwise, we'd be returning all the transactions
            if (criteria.TransactionIds != null && !criteria.TransactionIds.Any())
            {
                return EmptyQueryResponse<BillRet>.Instance;
            }

            // Likewise an empty, non-null vendor list skips the query instead of sending a vendor
            // filter with no vendors in it.
            if (criteria.VendorIds != null && !criteria.VendorIds.Any())
            {
                return EmptyQueryResponse<BillRet>.Instance;
            }

            // The two lists run in parallel: each filter object's position must match the element
            // type at the same position, so every Add or AddRange to one needs a matching call on
            // the other.
            var filterItems = new List<object>();
            var documentItemsType = new List<DocumentItemsType>();

            if (criteria.IsPaid.HasValue)
            {
                // Only one paid-status filter is sent; leaving IsPaid null returns paid and unpaid
                // bills alike.
                filterItems.Add(criteria.IsPaid.Value ? PaidStatus.PaidOnly : PaidStatus.NotPaidOnly);
                documentItemsType.Add(DocumentItemsType.PaidStatus);
            }

            if (criteria.FromModifiedDate.HasValue)
            {
                DateTime fromModifiedDate = criteria.FromModifiedDate.Value;

                // QB seems to interpret the "from" value for a given day relative to 
                // DST settings, so we need to do our own adjustment so dates are compared
                // apples to apples
                if (fromModifiedDate.IsDaylightSavingTime())
                {
                    // Only dates that fall in daylight saving time are shifted, by one hour; a
                    // standard-time date is sent unchanged.
                    fromModifiedDate = fromModifiedDate.AddHours(1.0);
                }

                filterItems.Add(
                    new ModifiedDateRangeFilter
                        {
                            FromModifiedDate = fromModifiedDate.ToQuickBooksDateTimeFormat()
                        });
                documentItemsType.Add(DocumentItemsType.ModifiedDateRangeFilter);
            }

            if (criteria.FromBillDate.HasValue)
            {
                DateTime fromBillDate = criteria.FromBillDate.Value;
                
                // The range is closed at the current local date, so a FromBillDate later than
                // today gives a range whose start is after its end.
                filterItems.Add(new TransactionDateRangeFilter
                                    {
                                        Items = new object[] 
                                            { 
                                                fromBillDate.ToQuickBooksDate(), 
                                                DateTime.Now.ToQuickBooksDate() 
                                            },
                                        ItemsElementName
                                            =
                                            new[] 
                                                {
                                                    DateRangeFilterItemsType.FromTxnDate, 
                                                    DateRangeFilterItemsType.ToTxnDate
                                                }
                                    });
                documentItemsType.Add(DocumentItemsType.TxnDateRangeFilter);
            }

            if (criteria.VendorIds != null)
            {
                // One ListID element type is emitted per vendor, so three vendor IDs yield three
                // items and three matching type entries.
                filterItems.Add(
                    new EntityFilter()
                    {
                        Items = criteria.VendorIds.ToArray(),
                        ItemsElementName
                            =
                            Enumerable.Repeat(EntityFilterItemsType.ListID, criteria.VendorIds.Count()).ToArray()
                    }
                );

                documentItemsType.Add(DocumentItemsType.EntityFilter);
            }

            if (criteria.TransactionIds != null)
            {
                // Each transaction ID goes in as its own TxnID item. An empty list never reaches
                // this point, because the early return above catches it.
                filterItems.AddRange(criteria.TransactionIds);
                documentItemsType.AddRange(
                    Enumerable.Repeat(DocumentItemsType.TxnID, criteria.TransactionIds.Count()));
            }

            if (criteria.InvoiceNumbers != null)
            {
                // Unlike TransactionIds, an empty InvoiceNumbers list is not short-circuited, so
                // it adds no RefNumber items and leaves the query unfiltered on reference number.
                filterItems.AddRange(criteria.InvoiceNumbers);
                documentItemsType.AddRange(
                    Enumerable.Repeat(DocumentItemsType.RefNumber, criteria.InvoiceNumbers.Count()));
            }

            var request = new BillQueryRqType()
            {
                RequestId = "0",
                Items = filterItems.ToArray(),
                ItemsElementName = documentItemsType.ToArray()
            };

            // A null flag is treated as false and the request property is left unset.
            if (criteria.IncludeLineItems.GetValueOrDefault())
            {
                request.IncludeLineItems = true;
            }

            if (criteria.IncludeTransactions.GetValueOrDefault())
            {
                request.IncludeLinkedTxns = true;
            }

            var billQueryRq = _session.ExecuteRequest(request);

            // Only the first response item is read; if it is not a BillQueryRsType, the method
            // returns null rather than an empty result.
            var response = billQueryRq.Items[0] as BillQueryRsType;
            if (response != null)
            {
                var status = new ResponseStatus(response);
                // A response with no bills gives an empty array, not null, so callers can
                // enumerate it without checking.
                var records = response.BillRet ?? new BillRet[0];

                return new QueryResponse<BillRet>(status, records);
            }

            return null;
        }

        /// <summary>
        /// Adds a bill.
        /// </summary>
        /// <param name="bill">A bill to be added.</param>
        /// <returns>
        /// A response containing the result of the operation.
        /// </returns>
        public QbResult<BillRet> Add(BillAdd bill)
        {
            bill.RequireNotNull("bill");

            var rqType = new BillAddRqType() { RequestId = "0", BillAdd = bill };
            var response = _session.ExecuteRequest(rqType);

            var result = response.Items.Single() as BillAddRsType;
            result.EnsureNotNull("result");

            // The idea here is that throwing will simulate what would happen if the request threw a COM Exception.
            // Function callers which are interested in "part failures" will need to use the richer API which returns
            // the part failures rather than throwing. This will at least partially iron out the differences in 
            // behavior between the new # of response types API & the legacy 1 response type API.
            if (result.StatusSeverity == "Error")
            {
                // The thrown message carries only the status message; the status code is not
                // passed on, unlike CustomerRepository.Add.
                throw new QuickBooksException(result.StatusMessage);
            }

            return new QbResult<BillRet>(result.BillRet, result);
        }

        /// <summary>
        /// Gets the bills for the given VendorId & invoice numbers.
        /// </summary>
        /// <param name="vendorId">ID of vendor.</param>
        /// <param name="invoiceNumbers">Invoice Numbers for the Vendor.</param>
        /// <returns>
        /// An invoice number to Bill (Else null if invoice was not found)
        /// </returns>
        public Dictionary<string, BillRet> GetBills(string vendorId, string[] invoiceNumbers)
        {
            if (invoiceNumbers != null && invoiceNumbers.Length == 0)
            {
                return new Dictionary<string, BillRet>();
            }
            // The vendor is matched in memory after the query, so every bill with one of these
            // reference numbers is fetched first, whatever its vendor.
            var response = this.Select(
                new BillQueryCriteria
                        {
                            InvoiceNumbers = invoiceNumbers,
                            IncludeLineItems = false,
                            IncludeTransactions = true
                        })
                .Where(b => b.VendorRef.ListId == vendorId);

            var bills = new Dictionary<string, BillRet>();
            foreach (var bill in response)
            {
                // When one vendor has several bills with the same reference number, the last one
                // returned wins. Invoice numbers with no bill are absent from the dictionary, not
                // mapped to null.
                bills[bill.RefNumber] = bill;
            }

            return bills;
        }
    }
}
