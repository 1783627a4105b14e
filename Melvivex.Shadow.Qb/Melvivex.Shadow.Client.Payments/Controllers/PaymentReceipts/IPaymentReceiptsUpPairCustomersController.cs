/*
 * Takes a Customer array and asynchronously reports one WorkflowStatus for the batch. Its
 * parameter name says the input holds customers that are not yet linked.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    public interface IPaymentReceiptsUpPairCustomersController
    {
        Task<WorkflowStatus> PairCustomersAsync(Customer[] unlinkedQuickBooksCustomers);
    }
}
