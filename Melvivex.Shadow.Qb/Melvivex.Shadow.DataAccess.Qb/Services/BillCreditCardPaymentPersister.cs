/*
 * Records a vendor payment as a credit-card bill payment. It maps the payment to an add request
 * and loads the vendor's bills that match the remittance invoice numbers. It then checks the
 * remittances against those bills, spreads credit memos over the remittances, and builds the
 * applied-transaction lines before adding the request through the repository.
 */
using System.Linq;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.DataAccess.Qb.Services.PaymentsIntoQuickBooks;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class BillCreditCardPaymentPersister : IBillCreditCardPaymentPersister
    {
        private readonly IBillRepository _billRepository;
        private readonly IPaymentDownRemittanceHandler _paymentDownRemittanceHandler;
        private readonly IBillPaymentCreditCardRepository _billPaymentCreditCardRepository;
        private readonly ICreditMemoDistributor _creditMemoDistributor;

        public BillCreditCardPaymentPersister(IBillRepository billRepository, IPaymentDownRemittanceHandler paymentDownRemittanceHandler, IBillPaymentCreditCardRepository billPaymentCreditCardRepository, ICreditMemoDistributor creditMemoDistributor)
        {
            _billRepository = billRepository;
            _paymentDownRemittanceHandler = paymentDownRemittanceHandler;
            _billPaymentCreditCardRepository = billPaymentCreditCardRepository;
            _creditMemoDistributor = creditMemoDistributor;
        }

        public void PersistPayment(Payment payment)
        {
            payment.RequireNotNull("payment");

            var billPaymentCheckAdd = AutoMapper.Mapper.Map<BillPaymentCreditCardAdd>(payment);
            // Bills are looked up by the vendor's client reference id and every remittance's
            // invoice number, and the same set of returned bills feeds the issue check, the AP
            // account choice and the applied-transaction mapping below.
            var billRets = _billRepository.GetBills(payment.Vendor.ClientReferenceId, payment.Remittances.Select(x => x.InvoiceNumber).ToArray());
            _paymentDownRemittanceHandler.IdentifyRemittanceIssues(payment, billRets.Values.ToArray());

            _creditMemoDistributor.DistributeCreditMemos(payment.Remittances.ToArray());

            // The AP account is copied from the first bill returned; if no bill matched, First
            // throws InvalidOperationException and nothing is added.
            billPaymentCheckAdd.APAccountRef = billRets.Values.First().APAccountRef;
            billPaymentCheckAdd.AppliedToTxnAdd = _paymentDownRemittanceHandler.MapRemittanceToBills(payment, billRets.Values.ToArray());

            // The add runs last, so if any earlier lookup, check or mapping call throws, no bill
            // payment is written.
            _billPaymentCreditCardRepository.Add(billPaymentCheckAdd);
        }
    }
}
