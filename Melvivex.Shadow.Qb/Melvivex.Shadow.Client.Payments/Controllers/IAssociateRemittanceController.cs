/*
 * Declares a synchronous void operation over a Payment array, so callers see only its side
 * effects.
 */
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
    public interface IAssociateRemittanceController
    {
        void AssociateRemittanceIdsForAllPayments(Payment[] payments);
    }
}
