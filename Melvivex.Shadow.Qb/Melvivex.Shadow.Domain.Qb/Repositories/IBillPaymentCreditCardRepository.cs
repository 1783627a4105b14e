/*
 * Contract for selecting and adding credit card bill payments. Unlike the check variant, it does
 * not inherit IMarkAsSentRepository. Add returns a QbResult that pairs the stored payment with its
 * status.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using BillPaymentCreditCardAdd = Melvivex.Shadow.Domain.Qb.XmlSchema.BillPaymentCreditCardAdd;
using BillPaymentCreditCardRet = Melvivex.Shadow.Domain.Qb.XmlSchema.BillPaymentCreditCardRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface IBillPaymentCreditCardRepository
    {
        QueryResponse<BillPaymentCreditCardRet> Select(BillPaymentCreditCardQueryCriteria criteria);

        QbResult<BillPaymentCreditCardRet> Add(BillPaymentCreditCardAdd paymentCreditCardAdd);
    }
}
