/*
 * Declares queries for the default taxable and non-taxable tax codes, a default tax rate, and a
 * tax-enabled flag.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface ITaxCodePreferencesProvider
    {
        TaxCode GetDefaultTaxableTaxCode();
        TaxCode GetDefaultNonTaxableTaxCode();
        ITaxRate GetDefaultTaxRate();
        bool IsTaxEnabled();
    }
}
