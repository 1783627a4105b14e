/*
 * Immutable holder returned by ITermsRepository.Select that keeps standard and date-driven terms
 * as separate sequences. Both are stored exactly as passed. Unlike QueryResponse, a null argument
 * is not replaced with an empty sequence, so it reads back as null.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class TermsResult
    {
        readonly IEnumerable<StandardTermsRet> _standardTerms;
        readonly IEnumerable<DateDrivenTermsRet> _dateDrivenTerms;


        /// <summary>
        /// Both sequences are kept by reference, so any later change to a passed collection shows
        /// through the getters.
        /// </summary>
        public TermsResult(IEnumerable<StandardTermsRet> standardTerms, IEnumerable<DateDrivenTermsRet> dateDrivenTerms)
        {
            _standardTerms = standardTerms;
            _dateDrivenTerms = dateDrivenTerms;
        }

        public IEnumerable<StandardTermsRet> StandardTerms
        {
            get { return _standardTerms; }
        }

        public IEnumerable<DateDrivenTermsRet> DateDrivenTerms
        {
            get { return _dateDrivenTerms; }
        }
    }
}
