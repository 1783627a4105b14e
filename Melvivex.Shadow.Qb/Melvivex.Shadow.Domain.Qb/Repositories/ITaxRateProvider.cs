/*
 * Declares a source of tax rates and tax groups, either mixed as ITaxRate items or listed
 * separately as active ones.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface ITaxRateProvider
    {
        ITaxRate[] GetAllTaxRatesAndGroups();
        TaxRate[] GetAllActiveTaxRates();
        TaxGroup[] GetAllActiveTaxGroups();
    }
}
