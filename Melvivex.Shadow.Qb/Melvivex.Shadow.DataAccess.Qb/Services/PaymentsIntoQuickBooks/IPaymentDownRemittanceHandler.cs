/*
 * Declares checking a payment's remittance against QuickBooks bills for issues, and mapping that
 * remittance to an array of AppliedToTxnAdd entries.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.DataAccess.Qb.Services.PaymentsIntoQuickBooks
{
    public interface IPaymentDownRemittanceHandler
    {
        void IdentifyRemittanceIssues(Payment payment, BillRet[] bills);

        AppliedToTxnAdd[] MapRemittanceToBills(Payment payment, BillRet[] bills);
    }
}
