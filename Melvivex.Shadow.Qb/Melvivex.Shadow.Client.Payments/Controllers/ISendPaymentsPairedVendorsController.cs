/*
 * Takes a Vendor array and asynchronously returns a Vendor array in a WorkflowResult, unlike the
 * parameterless paired vendors lookup for payments down.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    public interface ISendPaymentsPairedVendorsController
    {
        Task<WorkflowResult<Vendor[]>> GetPairedVendorsAsync(Vendor[] vendors);
    }
}
