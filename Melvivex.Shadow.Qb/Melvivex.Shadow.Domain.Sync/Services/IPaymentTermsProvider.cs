/*
 * Declares a single query that yields payment terms as an enumerable sequence.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IPaymentTermsProvider
    {
        IEnumerable<PaymentTerm> GetTerms();
    }
}
