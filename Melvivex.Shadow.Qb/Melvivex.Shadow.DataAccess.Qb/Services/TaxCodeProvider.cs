/*
 * Fetches the active sales tax codes from the tax repository and maps them to sync TaxCode
 * objects.
 */
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class TaxCodeProvider : ITaxCodeProvider
    {
        readonly ITaxRepository _taxCodeRepository;

        public TaxCodeProvider(ITaxRepository taxCodeRepository)
        {
            _taxCodeRepository = taxCodeRepository;
        }

        public TaxCode[] GetAllActive()
        {
            // The array is built at once, so each call queries the repository again.
            return Mapper.Map<System.Collections.Generic.IEnumerable<TaxCode>>(_taxCodeRepository.Select(new SalesTaxCodeQueryCriteria { IsActive = true })).ToArray();
        }
    }
}
