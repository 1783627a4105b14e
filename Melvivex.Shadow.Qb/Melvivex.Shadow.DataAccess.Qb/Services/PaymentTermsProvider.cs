/*
 * Reads all payment terms from the data context and merges the standard and date-driven terms into
 * one sequence of name and list-id pairs.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class PaymentTermsProvider : IPaymentTermsProvider
    {
        private readonly IQbDataContext _dataContext;
        public PaymentTermsProvider(IQbDataContext dataContext)
        {
            dataContext.RequireNotNull("dataContext");
            _dataContext = dataContext;
        }

        public IEnumerable<PaymentTerm> GetTerms()
        {
            var terms = _dataContext.Terms.Select(new TermsQueryCriteria());
            // When the response or its item is missing, the method returns an empty sequence
            // rather than null.
            if (terms == null || terms.Item == null)
                return Enumerable.Empty<PaymentTerm>();
            // Both lists are treated as ListReturnType so that Union can merge them. Union also
            // drops items that compare equal, and the mapping below runs only when the result is
            // enumerated.
            var result = terms.Item.StandardTerms.Union<ListReturnType>(terms.Item.DateDrivenTerms);
            return result.Select(t => new PaymentTerm
            {
                Name = t.Name,
                ClientReferenceId = t.ListId
            });
        }
    }
}
