/*
 * Queries QuickBooks unit of measure sets through an IQbSession. It turns optional criteria into a
 * list query built from paired value and name arrays and wraps the first response item in a
 * QueryResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    /// <summary>
    /// The QuickBooks UoM Repository.
    /// </summary>
    public class UnitOfMeasureRepository : IUnitOfMeasureRepository
    {
        private readonly IQbSession _session;

        /// <summary>
        /// Initializes a new instance of the UnitOfMeasureRepository class.
        /// </summary>
        public UnitOfMeasureRepository(IQbSession session)
        {
            _session = session;
        }

        /// <inheritdoc/>
        public QueryResponse<UnitOfMeasureSetRet> Select(UnitOfMeasureQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");

            var queryItems = new List<object>();
            var queryItemsNames = new List<ListQueryFilterItemsType>();

            // Each list id becomes a value tagged ListID, so the values and names stay paired by
            // index. For example, two ids give [id1, id2] with [ListID, ListID], and an empty list
            // adds nothing.
            if (criteria.ListIds != null)
            {
                queryItems.AddRange(criteria.ListIds);
                queryItemsNames.AddRange(Enumerable.Repeat(ListQueryFilterItemsType.ListID, criteria.ListIds.Count()));
            }

            // True maps to ActiveOnly and false to InactiveOnly, while null leaves active status
            // unfiltered.
            if (criteria.IsActive != null)
            {
                queryItems.Add(criteria.IsActive.Value ? ActiveStatus.ActiveOnly : ActiveStatus.InactiveOnly);
                queryItemsNames.Add(ListQueryFilterItemsType.ActiveStatus);
            }

            if (criteria.FromModifiedDate != null)
            {
                // The date is converted to the QuickBooks date-time format before it is added.
                queryItems.Add(criteria.FromModifiedDate.Value.ToQuickBooksDateTimeFormat());
                queryItemsNames.Add(ListQueryFilterItemsType.FromModifiedDate);
            }

            var request = new UnitOfMeasureSetQueryRqType
            {
                Items = queryItems.ToArray(),
                ItemsElementName = queryItemsNames.ToArray(),
            };

            var results = _session.ExecuteRequest(request);

            // If the first response item is of another type, the method returns null.
            var response = results.Items[0] as UnitOfMeasureSetQueryRsType;
            if (response != null)
            {
                // The returned sets are passed on as received, without replacing a null array with
                // an empty one as the other query methods do.
                return new QueryResponse<UnitOfMeasureSetRet>(
                    responseStatus: new ResponseStatus(response),
                    items: response.UnitOfMeasureSetRet);
            }

            return null;
        }
    }
}
