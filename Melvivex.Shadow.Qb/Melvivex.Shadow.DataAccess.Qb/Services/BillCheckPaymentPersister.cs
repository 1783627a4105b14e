/*
 * Writes a domain payment to QuickBooks as a bill payment by check. It maps the payment with
 * AutoMapper and loads the vendor's bills for the remitted invoice numbers. The remittance handler
 * then checks for issues and the credit memo distributor processes the remittances. Finally it
 * fills in the AP account and the bill applications and adds the payment through the repository.
 */
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.DataAccess.Qb.Services.PaymentsIntoQuickBooks;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
	public class BillCheckPaymentPersister : IBillCheckPaymentPersister
	{
		private readonly IBillPaymentCheckRepository _billPaymentCheckRepository;
		private readonly IBillRepository _billRepository;
		private readonly IPaymentDownRemittanceHandler _paymentDownRemittanceHandler;
		private readonly ICreditMemoDistributor _creditMemoDistributor;

		public BillCheckPaymentPersister(IBillPaymentCheckRepository billPaymentCheckRepository, IBillRepository billRepository, IPaymentDownRemittanceHandler paymentDownRemittanceHandler, ICreditMemoDistributor creditMemoDistributor)
		{
			_billPaymentCheckRepository = billPaymentCheckRepository;
			_billRepository = billRepository;
			_paymentDownRemittanceHandler = paymentDownRemittanceHandler;
			_creditMemoDistributor = creditMemoDistributor;
		}

		public void PersistPayment(Payment payment)
		{
			payment.RequireNotNull("payment");

			var qbPayment = Mapper.Map<Domain.Qb.XmlSchema.BillPaymentCheckAdd>(payment);

			// Looks bills up by the vendor's ClientReferenceId, using one invoice number per
			// remittance.
			var qbBillsDictionary = _billRepository.GetBills(payment.Vendor.ClientReferenceId, payment.Remittances.Select(x => x.InvoiceNumber).ToArray());

			_paymentDownRemittanceHandler.IdentifyRemittanceIssues(payment, qbBillsDictionary.Values.ToArray());
			_creditMemoDistributor.DistributeCreditMemos(payment.Remittances.ToArray());

			// The AP account comes from the first bill returned; First throws
			// InvalidOperationException if no bills were found.
			qbPayment.APAccountRef = qbBillsDictionary.Values.First().APAccountRef;
			qbPayment.AppliedToTxnAdd = _paymentDownRemittanceHandler.MapRemittanceToBills(payment, qbBillsDictionary.Values.ToArray());
			_billPaymentCheckRepository.Add(qbPayment);
		}
	}
}
