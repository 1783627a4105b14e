/*
 * Declares a source that returns every active tax code as an array.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface ITaxCodeProvider
    {
        TaxCode[] GetAllActive();
    }
}
