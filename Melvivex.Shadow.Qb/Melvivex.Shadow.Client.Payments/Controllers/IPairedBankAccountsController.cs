/*
 * Declares a parameterless asynchronous lookup whose BankAccount array comes back wrapped in a
 * WorkflowResult rather than as a bare array.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    public interface IPairedBankAccountsController
    {
        Task<WorkflowResult<BankAccount[]>> GetPairedBankAccountsAsync();
    }
}
