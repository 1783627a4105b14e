/*
 * Matches the bills on payment remittances against bills from the Melvivex bill provider, so that
 * each remittance can carry a bill ID. AssociateRemittanceIdsForAllPayments does nothing unless
 * some remittance still has an empty Id. Otherwise it fetches bills back to the oldest invoice
 * date and copies ID, statuses and balance from a single match. It then pushes unmatched bills
 * through the push controller and copies each bill's Id onto its remittance. Telemetry messages
 * record the fetched bills and the bills to push, and the payments are changed in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Melvivex.Shadow.Client.Bills.Controllers;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers
{
	public class AssociateRemittanceController : IAssociateRemittanceController
	{
		private readonly IPushBillsUpController _pushBillsUpController;
		private readonly IMelvivexBillProvider _melvivexBillProvider;
		private readonly GalaSoft.MvvmLight.Messaging.IMessenger _messenger;
		private readonly ILog _log;

		public AssociateRemittanceController(IPushBillsUpController pushBillsUpController, 
			IMelvivexBillProvider melvivexBillProvider,
			ILogManager logManager, 
			GalaSoft.MvvmLight.Messaging.IMessenger messenger)
		{
			logManager.RequireNotNull("logManager");

			_pushBillsUpController = pushBillsUpController;
			_melvivexBillProvider = melvivexBillProvider;
			_messenger = messenger;
			_log = logManager.GetLogger(GetType());
		}

		public void AssociateRemittanceIdsForAllPayments(Payment[] payments)
		{
			// The whole pass is skipped when every remittance already has an Id, so nothing is
			// fetched or pushed. A remittance with no bill but an empty Id still triggers the
			// pass.
			if (payments.Any(x => x.Remittances.Any(r => r.Id == Guid.Empty)))
			{
				var melvivexBills = _melvivexBillProvider.GetBills(OldestPaymentBillDate(payments)).ToArray();
				_messenger.Send(new SingleValueTelemetryMessage
				{
					Name = "AssociateRemittanceIdsForAllPaymentsGetAllOpenMelvivexBills", 
					Value = new
					{
						MelvivexBills = melvivexBills.Select(x => new { VendorId = x.Vendor?.Id, InvoiceNumber = x.InvoiceNumber, TotalAmount = x.TotalAmount}).ToArray()
					}, 
					ContextId = TelemetryContextProvider.ContextId, 
					Session = TelemetryContextProvider.TelemetrySession
				});

				// Keyed by ClientReferenceId, so two remittances that share a bill reference push
				// it once, and the later Bill object wins.
				var billsToSend = new Dictionary<string, Bill>();

				foreach (var remittance in payments.SelectMany(p => p.Remittances).Where(r => r.Bill != null))
				{
					var matchingMelvivexBills = melvivexBills.Where(melvivexBill => BillsAreEqual(remittance.Bill, melvivexBill)).ToArray();
				
					if (!matchingMelvivexBills.Any())
					{
						billsToSend[remittance.Bill.ClientReferenceId] = remittance.Bill;
					}
					else if (matchingMelvivexBills.Count() == 1)
					{

						// With exactly one match, the local bill takes its Id, statuses and
						// balance from the Melvivex bill.
						remittance.Bill.Id = matchingMelvivexBills.First().Id;
						remittance.Bill.MelvivexStatuses = matchingMelvivexBills.First().MelvivexStatuses;
						remittance.Bill.BalanceDue = matchingMelvivexBills.First().BalanceDue;

					}
					else
					{
						// With two or more matches the bill is left untouched and only logged; its
						// remittance still receives whatever Id the bill already has.
						_log.InfoFormat("Could not assign ID to invoice number {0}, client reference ID {1}, multiple matches exist", remittance.Bill.InvoiceNumber, remittance.Bill.ClientReferenceId);
					}
				}

				if (billsToSend.Any())
				{
					_messenger.Send(new SingleValueTelemetryMessage
					{
						Name = "AssociateRemittanceIdsForAllPaymentsBillsToSend",
						Value = new
						{
							BillsToSend = billsToSend.Values.Select(x => new { VendorId = x.Vendor?.Id, InvoiceNumber = x.InvoiceNumber, TotalAmount = x.TotalAmount}).ToArray()
						},
						ContextId = TelemetryContextProvider.ContextId,
						Session = TelemetryContextProvider.TelemetrySession
					});
					_pushBillsUpController.PushBills(billsToSend.Values.ToArray());
				}

				// Runs after PushBills and copies Bill.Id for every remittance that has a bill,
				// not only those matched above.
				AssignIdsToRemittances(payments);
			}
		}

		private static int OldestPaymentBillDate(Payment[] payments)
		{
			// Gives whole days from now back to the earliest invoice date across all remittances;
			// an oldest invoice 10.5 days ago gives 10. A null date counts as DateTime.MinValue,
			// and with no remittances at all the fallback to now gives 0.
			return (DateTime.Now - payments
				.Where(x => x.Remittances.Any())
				.Select(x => x.Remittances.Select(r => r.InvoiceDate.GetValueOrDefault()).Min())
				.DefaultIfEmpty(DateTime.Now)
				.Min()).Days;
		}

		private static void AssignIdsToRemittances(Payment[] payments)
		{
			foreach (var payment in payments)
			{
				foreach (var remittance in payment.Remittances.Where(x => x.Bill != null))
				{
					remittance.Id = remittance.Bill.Id;
				}
			}
		}

		private bool BillsAreEqual(Bill packageBill, Bill melvivexBill)
		{
			// A client reference match is enough on its own; otherwise invoice number, vendor Id
			// and total amount must all agree.
			return BillMatchesOnClientReferenceId(packageBill, melvivexBill)
				|| BillMatchesOnVendorReferenceNumberAndTotalAmount(packageBill, melvivexBill);
		}

		private static bool BillMatchesOnClientReferenceId(Bill packageBill, Bill melvivexBill)
		{
			return melvivexBill.ClientReferenceId == packageBill.ClientReferenceId;
		}

		private static bool BillMatchesOnVendorReferenceNumberAndTotalAmount(Bill packageBill, Bill melvivexBill)
		{
			// A bill without a vendor never matches here.
			return melvivexBill.InvoiceNumber == packageBill.InvoiceNumber
				&& melvivexBill.Vendor != null && packageBill.Vendor != null
				&& melvivexBill.Vendor.Id == packageBill.Vendor.Id
				&& melvivexBill.TotalAmount == packageBill.TotalAmount;
		}
	}
}
