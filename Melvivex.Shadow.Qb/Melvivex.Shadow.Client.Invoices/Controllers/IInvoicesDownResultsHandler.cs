/*
 * Declares a contract that asynchronously reduces an array of received invoice results into one
 * workflow status.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Invoices.ViewModels;

namespace Melvivex.Shadow.Client.Invoices.Controllers
{
    public interface IInvoicesDownResultsHandler
    {
        Task<WorkflowStatus> HandleResultsAsync(
            ReceiveInvoiceResult[] receiveInvoiceResults);
    }
}
