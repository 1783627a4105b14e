/*
 * Contract for importing a list of vendor invoices into the ERP, which returns a boolean result.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.DataInterface;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public interface IImportPayablesIntoErpService
    {
        bool ImportPayables(List<ErpInvoiceFromVendor> ids);
    }
}
