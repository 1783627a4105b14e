/*
 * Contract for received customer payments: select by criteria, add and modify. Add returns a
 * QbResult carrying the status, while Modify returns only the changed ReceivePaymentRet with no
 * status.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using ReceivePaymentAdd = Melvivex.Shadow.Domain.Qb.XmlSchema.ReceivePaymentAdd;
using ReceivePaymentMod = Melvivex.Shadow.Domain.Qb.XmlSchema.ReceivePaymentMod;
using ReceivePaymentRet = Melvivex.Shadow.Domain.Qb.XmlSchema.ReceivePaymentRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface IReceivedPaymentRepository
    {
        QueryResponse<ReceivePaymentRet> Select(ReceivedPaymentQueryCriteria criteria);

        QbResult<ReceivePaymentRet> Add(ReceivePaymentAdd paymentReceiptAdd);

        ReceivePaymentRet Modify(ReceivePaymentMod paymentReceiptMod);
    }
}
