/*
 * Turns an array of PaymentDownResult values into one WorkflowStatus asynchronously. Callers must
 * await the returned task before the status is known.
 */
using System.Threading.Tasks;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Payments.Domain;

namespace Melvivex.Shadow.Client.Payments.Handler
{
    public interface IPaymentsDownResultsHandler
    {
        Task<WorkflowStatus> HandlePaymentDownResults(PaymentDownResult[] results);
    }
}
