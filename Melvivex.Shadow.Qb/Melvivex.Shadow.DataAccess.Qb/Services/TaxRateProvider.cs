/*
 * Builds sync tax rates and tax groups from the tax repository's sales tax items and sales tax
 * groups. A group's rates are the items whose ListId appears among the group's item references.
 * GetAllTaxRatesAndGroups joins both lists as ITaxRate values with Union, so entries equal to one
 * another appear once.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class TaxRateProvider : ITaxRateProvider
    {
        readonly ITaxRepository _taxCodeRepository;

        public TaxRateProvider(ITaxRepository taxCodeRepository)
        {
            _taxCodeRepository = taxCodeRepository;
        }

        public ITaxRate[] GetAllTaxRatesAndGroups()
        {
            var taxRates = new List<ITaxRate>(GetAllActiveTaxRates().ToList());
            var taxGroups = new List<ITaxRate>(GetAllActiveTaxGroups().ToList());

            return taxRates.Union(taxGroups).ToArray();
        }

        public TaxRate[] GetAllActiveTaxRates()
        {
            return Mapper.Map<IEnumerable<TaxRate>>(_taxCodeRepository.GetSalesTaxItems()).ToArray();
        }

        public TaxGroup[] GetAllActiveTaxGroups()
        {
            var salesTaxGroupRets = _taxCodeRepository.GetSalesTaxGroups();
            var taxGroups = new List<TaxGroup>();
            // Sales tax items are queried only when groups exist. With no groups, an empty array
            // is returned without that call.
            if (salesTaxGroupRets.Any())
            {
                QueryResponse<ItemSalesTaxRet> taxItemRets = _taxCodeRepository.GetSalesTaxItems();
                taxGroups.AddRange(salesTaxGroupRets.Select(groupRet => new TaxGroup
                                                                        {
                                                                            ClientReferenceId = groupRet.ListId,
                                                                            Name = groupRet.Name,
                                                                            TaxRates = FindTaxRatesForGroup(taxItemRets, groupRet)
                                                                        }));

                return taxGroups.ToArray();
            }

            return new TaxGroup[0];
        }

        private static TaxRate[] FindTaxRatesForGroup(IEnumerable<ItemSalesTaxRet> taxItemRets, ItemSalesTaxGroupRet groupRet)
        {
            // Rates follow the item list's order, not the reference order, and references with no
            // matching item are left out. For example, refs L3 and L1 against items L1, L2, L3
            // give rates for L1 then L3.
            return Mapper.Map<TaxRate[]>(taxItemRets.Where(x => groupRet.ItemSalesTaxRef.Any(y => y.ListId == x.ListId)).ToArray());
        }
    }
}
