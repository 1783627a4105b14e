/*
 * Queries payment terms with optional active and modified-date filters, then splits the reply into
 * standard and date-driven terms.
 */
using System.Collections.Generic;
using System.Linq;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;


namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    public class TermsRepository : ITermsRepository
    {
        private readonly IQbSession _session;

        public TermsRepository(IQbSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Filters go into parallel item and name lists paired by position. With neither criterion
        /// set, both arrays are empty and the query has no filter. Returns null when the first
        /// response item is not a TermsQueryRsType or has no Items.
        /// </summary>
        public QbResult<TermsResult> Select(TermsQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");

            var itemsList = new List<object>();
            var itemsElementNameList = new List<ListQueryFilterItemsType>();

            if (criteria.IsActive.HasValue)
            {
                // The active filter is sent as ActiveOnly whatever value the criteria hold, so only
                // active terms can be asked for.
                itemsList.Add(ActiveStatus.ActiveOnly);
                itemsElementNameList.Add(ListQueryFilterItemsType.ActiveStatus);
            }

            if (criteria.FromModifiedDate.HasValue)
            {
                // The modified date is sent as a formatted date-time value built by
                // ToQuickBooksDateTimeFormat, not as the DateTime itself.
                itemsList.Add(criteria.FromModifiedDate.Value.ToQuickBooksDateTimeFormat());
                itemsElementNameList.Add(ListQueryFilterItemsType.FromModifiedDate);
            }

            var request = new TermsQueryRqType
                              {
                                  Items = itemsList.ToArray(),
                                  ItemsElementName = itemsElementNameList.ToArray()
                              };

            var result = _session.ExecuteRequest(request).Items[0] as TermsQueryRsType;

            // The reply's Items mix two terms types. OfType separates them and drops items of any
            // other type. For example, three standard and one date-driven entry give lists of
            // three and one.
            return result != null && result.Items != null ? 
                new QbResult<TermsResult>(
                    new TermsResult(
                    result.Items.OfType<StandardTermsRet>().ToList(), 
                    result.Items.OfType<DateDrivenTermsRet>().ToList()), 
                    result) 
                    : null;
        }
    }
}
