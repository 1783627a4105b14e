/*
 * Contract for reading all sales tax items and groups, and for selecting sales tax codes by
 * criteria.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface ITaxRepository
    {
        QueryResponse<ItemSalesTaxRet> GetSalesTaxItems();

        QueryResponse<ItemSalesTaxGroupRet> GetSalesTaxGroups();

        QueryResponse<SalesTaxCodeRet> Select(SalesTaxCodeQueryCriteria criteria);
    }
}
