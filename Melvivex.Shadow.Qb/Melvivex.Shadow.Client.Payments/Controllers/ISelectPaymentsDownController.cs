/*
 * Asynchronously yields a Payment array wrapped in a WorkflowResult. Its parameters match those of
 * GetAvailablePayments, so both can be fed the same vendors and bank accounts.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    public interface ISelectPaymentsDownController
    {
        Task<WorkflowResult<Payment[]>> GetSelectedPaymentsAsync(Vendor[] vendors, BankAccount[] bankAccounts);
    }
}
