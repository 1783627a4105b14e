/*
 * Decides whether two terms are the same once punctuation, spacing and letter case are ignored.
 * Empty or null input never matches.
 */
using System.Text.RegularExpressions;

namespace Melvivex.Shadow.Domain.Sync.Strategies
{
    public class DefaultTermsMatchingStrategy : ITermsMatchingStrategy
    {
        public bool IsMatch(string term1, string term2)
        {
            if (string.IsNullOrEmpty(term1) || string.IsNullOrEmpty(term2))
            {
                return false;
            }

            // Each term keeps only ASCII letters and digits and is then lower-cased. For example,
            // "Net 30" and "net-30" both become "net30" and match. Two non-empty terms made only
            // of symbols both become empty and so match.
            var parsedTerm1 = Regex.Replace(term1, "[^A-Za-z0-9]*", string.Empty).ToLower();
            var parsedTerm2 = Regex.Replace(term2, "[^A-Za-z0-9]*", string.Empty).ToLower();

            return parsedTerm1.Equals(parsedTerm2);
        }
    }
}
