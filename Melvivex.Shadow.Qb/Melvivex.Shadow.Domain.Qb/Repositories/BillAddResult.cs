/*
 * Declares an empty result class with no members or state.
 */
namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class BillAddResult {
    }
}
