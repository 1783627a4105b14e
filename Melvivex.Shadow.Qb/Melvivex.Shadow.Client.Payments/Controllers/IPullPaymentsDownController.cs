/*
 * Synchronously turns the chosen payments into a sequence of PaymentDownResult values wrapped in a
 * WorkflowResult. A caller passing them to HandlePaymentDownResults must first turn the sequence
 * into an array.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Payments.Domain;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    public interface IPullPaymentsDownController
    {
        WorkflowResult<IEnumerable<PaymentDownResult>> PullPaymentsDown(Payment[] selectedPayments);
    }
}
