/*
 * Queries, adds and updates QuickBooks bill payment checks through a shared IQbSession. Select
 * turns optional criteria into a transaction query whose filters are paired value and name arrays,
 * and it replaces null collections in the response with empty ones. MarkAsSent sends two modify
 * requests in sequence, and the second is built from the first one's response, so their order
 * matters. Add and both modify steps throw QuickBooksException when the response severity is
 * "Error".
 */
using System;
using System.Linq;

using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using RalveVio.Core.CodeContracts;

using System.Collections.Generic;

namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    /// <summary>
    /// The QB repository for BillPaymentChecks.
    /// </summary>
    public class BillPaymentCheckRepository : IBillPaymentCheckRepository, IMarkAsSentRepository
    {
        private readonly IQbSession _session;

        /// <summary>
        /// Initializes a new instance of a <see cref="BillPaymentCheckRepository"/>.
        /// </summary>
        /// <param name="session">The QB session.</param>
        public BillPaymentCheckRepository(IQbSession session)
        {
            _session = session;
        }

        /// <inheritdoc/>
        public QueryResponse<BillPaymentCheckRet> Select(BillPaymentCheckQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");

            // A non-null but empty vendor list returns the shared empty response without calling
            // QuickBooks, so it means no matches rather than no filter. A null list means no
            // vendor filter at all.
            if (criteria.VendorIds != null && !criteria.VendorIds.Any())
            {
                return EmptyQueryResponse<BillPaymentCheckRet>.Instance;
            }

            var queryItems = new List<object>();
            var queryItemsNames = new List<TxnQueryItemsType>();

            if (criteria.TransactionDate != null)
            {
                // The range runs from the criteria's date up to the current local date, so its
                // upper bound is the day the query runs.
                var dateRange = new TransactionDateRangeFilter
                                    {
                                        Items = new object[]
                                                    {
                                                        criteria.TransactionDate.Value.ToQuickBooksDate(),
                                                        DateTime.Now.ToQuickBooksDate()
                                                    },
                                        ItemsElementName = new[]
                                                               {
                                                                   DateRangeFilterItemsType.FromTxnDate,
                                                                   DateRangeFilterItemsType.ToTxnDate
                                                               }
                                    };
                queryItems.Add(dateRange);
                queryItemsNames.Add(TxnQueryItemsType.TxnDateRangeFilter);
            }

            if (criteria.VendorIds != null)
            {
                // One ListID tag per vendor id keeps Items and ItemsElementName the same length.
                // Three ids give three values tagged ListID, ListID, ListID, all sent as a single
                // EntityFilter entry.
                var vendorIds = new EntityFilter
                                    {
                                        Items = criteria.VendorIds.ToArray(),
                                        ItemsElementName = Enumerable.Repeat(
                                            EntityFilterItemsType.ListID,
                                            criteria.VendorIds.Count()).ToArray()
                                    };
                queryItems.Add(vendorIds);
                queryItemsNames.Add(TxnQueryItemsType.EntityFilter);
            }

            // Line items are requested only when the criteria ask for them, and null counts as
            // false.
            var request = new BillPaymentCheckQueryRqType()
                              {
                                  RequestId = "0",
                                  Items = queryItems.ToArray(),
                                  ItemsElementName = queryItemsNames.ToArray(),
                                  IncludeLineItems = criteria.IncludeLineItems ?? false
                              };

            // Owner ids are set on the request itself, not added to the paired filter arrays.
            if (criteria.OwnerIds != null)
            {
                request.OwnerID = criteria.OwnerIds.ToArray();
            }

            var results = _session.ExecuteRequest(request);

            // If the first response item is of another type, the method returns null.
            var response = results.Items[0] as BillPaymentCheckQueryRsType;
            if (response != null)
            {
                // Null check and applied-transaction arrays are swapped for empty ones, so callers
                // can enumerate both levels without null checks.
                var billPaymentChecks = response.BillPaymentCheckRet ?? new BillPaymentCheckRet[0];

                foreach (var paymentCheck in billPaymentChecks)
                {
                    paymentCheck.AppliedToTxnRet = paymentCheck.AppliedToTxnRet ?? new AppliedToTxnRet[0];
                }
                return new QueryResponse<BillPaymentCheckRet>(
                    responseStatus: new ResponseStatus(response),
                    items: billPaymentChecks);
            }

            return null;
        }

        /// <summary>
        /// Marks a <see cref="BillPaymentCheckRet"/> as sent.
        /// </summary>
        /// <param name="transactionId">The transaction id of the bill payment check.</param>
        /// <param name="editSequence">The edit sequence of the bill payment check.</param>
        /// <param name="referenceNumber">The reference number to set.</param>
        public void MarkAsSent(string transactionId, string editSequence, string referenceNumber)
        {
            // This object only carries the caller's id and edit sequence into the first request.
            var billPaymentCheckRet = new BillPaymentCheckRet()
            {
                EditSequence = editSequence,
                TransactionId = transactionId
            };

            billPaymentCheckRet.RequireNotNull("payment");
            // The first modify turns off IsToBePrinted, sending it as the lowercase string
            // "false".
            var request = new BillPaymentCheckModRqType
                                        {
                                            BillPaymentCheckMod = new BillPaymentCheckMod
                                                 {
                                                     ItemElementName = ItemChoiceType19.IsToBePrinted,
                                                     Item = bool.FalseString.ToLower(),
                                                     EditSequence = billPaymentCheckRet.EditSequence,
                                                     TxnID = billPaymentCheckRet.TransactionId
                                                 }
                                        };
            // Any response other than exactly one item of the modify type throws, through either
            // Single or EnsureNotNull.
            var result = _session.ExecuteRequest(request).Items.Single() as BillPaymentCheckModRsType;
            result.EnsureNotNull("result");

            if (result.StatusSeverity == "Error")
            {
                throw new QuickBooksException(result.StatusMessage);
            }

            // The second modify sets the reference number. It uses the id and edit sequence from
            // the first response rather than the caller's edit sequence, because the first modify
            // has just changed the record. If the response carries no check, both fields are null
            // in this request.
            var secondRequest = new BillPaymentCheckModRqType
                                    {
                                        BillPaymentCheckMod = new BillPaymentCheckMod
                                                                  {
                                                                      ItemElementName = ItemChoiceType19.RefNumber,
                                                                      Item = referenceNumber,
                                                                      EditSequence =
                                                                          result.BillPaymentCheckRet?.EditSequence,
                                                                      TxnID =
                                                                          result.BillPaymentCheckRet?.
                                                                          TransactionId
                                                                  }
                                    };
            // A response item of another type makes the cast throw InvalidCastException. The two
            // changes are separate requests, so an error here leaves the IsToBePrinted change from
            // the first request in place.
            var secondResult = _session.ExecuteRequest(secondRequest).Items.Select(x => (BillPaymentCheckModRsType)x).First();

            if (secondResult.StatusSeverity == "Error")
            {
                throw new QuickBooksException(secondResult.StatusMessage);
            }
        }

        /// <summary>
        /// Adds a bill payment check.
        /// </summary>
        /// <param name="paymentAdd">The bill payment check to add.</param>
        /// <returns>The result of the request.</returns>
        public QbResult<BillPaymentCheckRet> Add(BillPaymentCheckAdd paymentAdd)
        {
            paymentAdd.RequireNotNull("paymentAdd");

            var request = new BillPaymentCheckAddRqType
                                    {
                                        RequestId = "0",
                                        BillPaymentCheckAdd = paymentAdd
                                    };

            // As in MarkAsSent's first step, anything other than a single add response item
            // throws.
            var result = _session.ExecuteRequest(request).Items.Single() as BillPaymentCheckAddRsType;
            result.EnsureNotNull("result");

            if (result.StatusSeverity == "Error")
            {
                // Unlike the other error paths in this class, the status code is passed along with
                // the message.
                throw new QuickBooksException(result.StatusMessage, result.StatusCode);
            }

            // The result carries both the added check and the full response it came from.
            return new QbResult<BillPaymentCheckRet>(result.BillPaymentCheckRet, result);
        }
    }
}
