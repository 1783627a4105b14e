/*
 * Asynchronously turns a Bill array plus PackageItem and GlAccount arrays into a WorkflowResult
 * holding a Bill array.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Bills.Strategy
{
    public interface IBillsSelectionStrategy
    {
        Task<WorkflowResult<Bill[]>> GetSelectedDocuments(Bill[] availableDocuments, PackageItem[] items, GlAccount[] accounts);
    }
}
