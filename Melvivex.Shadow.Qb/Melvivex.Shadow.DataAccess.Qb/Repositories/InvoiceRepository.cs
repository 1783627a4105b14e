/*
 * Builds QuickBooks invoice queries and invoice add requests from domain criteria, and sends them
 * through the injected session. Select turns each criterion that is set into a pair of entries: a
 * filter object in one list and its element-name tag in a second list. The two lists are copied
 * onto the request as index-aligned arrays. When no transaction IDs are given, Select pulls
 * results in chunks sized by the user settings, resending the same request object until the server
 * reports nothing remaining. Add posts one invoice and throws on an error severity.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Melvivex.Shadow.DataAccess.Qb.Core;
    using Melvivex.Shadow.Domain.Qb;
    using Melvivex.Shadow.Domain.Qb.Repositories;
    using Melvivex.Shadow.Domain.Qb.XmlSchema;
    using Melvivex.Shadow.Domain.Sync;
    using RalveVio.Core.CodeContracts;

    public class InvoiceRepository : IInvoiceRepository
    {
        private readonly IQbSession _session;

        /// <summary>
        /// Supplies the chunk size that is sent as MaxReturned on iterated queries.
        /// </summary>
        private readonly IUserSettings _userSettings;

        public InvoiceRepository(IQbSession session, IUserSettings userSettings)
        {
            _session = session;
            _userSettings = userSettings;
        }

        public QueryResponse<InvoiceRet> Select(InvoiceQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");
            // A non-null but empty ID list can match nothing, so the session is never called. A
            // null list means no transaction ID filter at all.
            if (criteria.TransactionIds != null && !criteria.TransactionIds.Any())
                return EmptyQueryResponse<InvoiceRet>.Instance;

            // Cleared when explicit transaction IDs are given; those queries skip both MaxReturned
            // and the iterator, and are answered in a single round trip.
            bool fetchAll = true;
            // items and itemsElementNames must stay parallel: each Add to one is paired with an
            // Add to the other, because the tag at index i names the object at index i.
            List<object> items = new List<object>();
            List<DocumentItemsType> itemsElementNames = new List<DocumentItemsType>();

            if (criteria.IsPaid.HasValue)
            {
                items.Add(criteria.IsPaid.Value ? PaidStatus.PaidOnly : PaidStatus.NotPaidOnly);
                itemsElementNames.Add(DocumentItemsType.PaidStatus);
            }

            if (criteria.FromModifiedDate.HasValue)
            {
                DateTime localDate = criteria.FromModifiedDate.Value;
                // A local time that falls in daylight saving time is moved forward one hour before
                // formatting; for example, 10:00 on a summer date is sent as 11:00.
                if (localDate.IsDaylightSavingTime())
                    localDate = localDate.AddHours(1);

                items.Add(new ModifiedDateRangeFilter { FromModifiedDate = localDate.ToQuickBooksDateTimeFormat() });
                itemsElementNames.Add(DocumentItemsType.ModifiedDateRangeFilter);
            }

            if (criteria.FromInvoiceDate.HasValue)
            {
                DateTime fromInvoiceDate = criteria.FromInvoiceDate.Value;
                // The range runs from the requested date through today's date at the time of the
                // call, so invoices dated after today fall outside it.
                items.Add(new TransactionDateRangeFilter
                              {
                                  Items =
                                      new object[]
                                          {
                                              fromInvoiceDate.ToQuickBooksDate(), DateTime.Now.ToQuickBooksDate()
                                          },
                                  ItemsElementName =
                                      new DateRangeFilterItemsType[]
                                          {
                                              DateRangeFilterItemsType.FromTxnDate,
                                              DateRangeFilterItemsType.ToTxnDate
                                          }
                              });
                itemsElementNames.Add(DocumentItemsType.TxnDateRangeFilter);
            }

            if (criteria.CustomerIds != null)
            {
                // One ListID tag is generated per customer ID so both arrays have equal length. A
                // non-null empty customer list still adds an EntityFilter with empty arrays.
                items.Add(new EntityFilter
                              {
                                  Items = criteria.CustomerIds.ToArray(),
                                  ItemsElementName =
                                      Enumerable.Repeat(
                                          EntityFilterItemsType.ListID, criteria.CustomerIds.Count())
                                      .ToArray()
                              });
                itemsElementNames.Add(DocumentItemsType.EntityFilter);
            }

            if (criteria.RefNumber != null)
            {
                items.Add(new RefNumberFilter { RefNumber = criteria.RefNumber });
                itemsElementNames.Add(DocumentItemsType.RefNumberFilter);
            }

            if (criteria.TransactionIds != null)
            {
                fetchAll = false;
                // Each transaction ID becomes its own entry; three IDs add three items and three
                // TxnID tags.
                items.AddRange(criteria.TransactionIds);
                itemsElementNames.AddRange(
                    Enumerable.Repeat(DocumentItemsType.TxnID, criteria.TransactionIds.Count()));
            }

            if (fetchAll)
            {
                // The chunk size is sent as a string.
                items.Add(_userSettings.QuickBooksQueryChunkSize.ToString());
                itemsElementNames.Add(DocumentItemsType.MaxReturned);
            }

            var invoiceQuery = new InvoiceQueryRqType
                                   {
                                       RequestId = "0",
                                       Items = items.ToArray(),
                                       ItemsElementName = itemsElementNames.ToArray(),
                                       IncludeRetElement = criteria.IncludeRetElement
                                   };
            // Each flag is set only when the criterion is true; null or false leaves the element
            // unset.
            if (criteria.IncludeLineItems.GetValueOrDefault())
                invoiceQuery.IncludeLineItems = true;
            if (criteria.IncludeTransactions.GetValueOrDefault())
                invoiceQuery.IncludeLinkedTxns = true;
            if (fetchAll)
            {
                // Start opens the iterator. Later passes switch to Continue and carry the iterator
                // ID from the previous response.
                invoiceQuery.iterator = QueryRqTypeIterator.Start;
                invoiceQuery.iteratorSpecified = true;
            }

            var result = new List<InvoiceRet>();
            while (true)
            {
                // Only the first response item is read. If it is not an invoice query response,
                // the method returns null and drops any invoices already gathered from earlier
                // chunks.
                var invoiceQueryResponse =
                    _session.ExecuteRequest(invoiceQuery).Items[0] as InvoiceQueryRsType;

                if (invoiceQueryResponse == null)
                    return null;

                // A chunk without invoices adds nothing instead of failing on a null array.
                result.AddRange(invoiceQueryResponse.InvoiceRet ?? new InvoiceRet[0]);
                var status = new ResponseStatus(invoiceQueryResponse);
                // Looping goes on only while iterating, the status code is 0 and the remaining
                // count is not "0". With a chunk size of 100 and 250 matches, the remaining counts
                // go 150, 50, 0, so three requests are made. A non-zero code ends the loop and
                // returns what was gathered, together with that status.
                if (fetchAll && status.Code == 0 && invoiceQueryResponse.iteratorRemainingCount != "0")
                {
                    invoiceQuery.iterator = QueryRqTypeIterator.Continue;
                    // The same request object is changed and resent, so the filters built above
                    // stay in force for every chunk.
                    invoiceQuery.iteratorID = invoiceQueryResponse.iteratorID;
                    continue;
                }

                return new QueryResponse<InvoiceRet>(status, result);
            }
        }

        /// <summary>
        /// Sends one InvoiceAdd and wraps the returned invoice together with the raw response.
        /// </summary>
        public QbResult<InvoiceRet> Add(InvoiceAdd invoice)
        {
            invoice.RequireNotNull("invoice");

            // Only TxnID is requested back, so the returned InvoiceRet carries little beyond that
            // field.
            var invoiceRequest = new InvoiceAddRqType
                                     {
                                         InvoiceAdd = invoice,
                                         IncludeRetElement = new[] { "TxnID" },
                                         RequestId = "0"
                                     };
            // Single throws unless the response holds exactly one item.
            var invoiceResponse =
                _session.ExecuteRequest(invoiceRequest).Items.Single() as InvoiceAddRsType;

            invoiceResponse.EnsureNotNull("result");
            // Only the severity string "Error" throws; any other severity is passed back inside
            // the result.
            if (invoiceResponse.StatusSeverity == "Error")
                throw new QuickBooksException(invoiceResponse.StatusMessage);

            return new QbResult<InvoiceRet>(invoiceResponse.InvoiceRet, invoiceResponse);
        }
    }
}
