/*
 * Declares a boolean comparison of two term strings.
 */
namespace Melvivex.Shadow.Domain.Sync.Strategies
{
    public interface ITermsMatchingStrategy
    {
        bool IsMatch(string term1, string term2);
    }
}
