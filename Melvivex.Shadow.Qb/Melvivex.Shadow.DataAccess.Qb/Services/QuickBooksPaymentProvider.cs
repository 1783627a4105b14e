/*
 * Builds Payment records from QuickBooks transactions and matches them to known vendors and bank
 * accounts. GetPaymentsAfter queries bill payment checks, plain checks and credit card bill
 * payments, passing the given date as each query's transaction date. It merges the results into
 * one list and resolves each bank account and vendor by ClientReferenceId. A failing query is
 * logged and skipped, so the other sources still contribute. The other two methods hand their work
 * to the injected finder objects.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using log4net;
using System;

namespace Melvivex.Shadow.DataAccess.Qb.Services {
	public class QuickBooksPaymentProvider : IQuickBooksPaymentProvider {
		private readonly IBillPaymentCheckRepository _billPaymentCheckRepository;
		private readonly ICheckRepository _checkRepository;
		private readonly IBillPaymentCreditCardRepository _billPaymentCreditCardRepository;
		private readonly BillPaymentFinder _billPaymentFinder;
		private readonly CheckPaymentFinder _checkPaymentFinder;

		private readonly ILog _log;

		public QuickBooksPaymentProvider(IBillPaymentCheckRepository billPaymentCheckRepository, ICheckRepository checkRepository, IBillPaymentCreditCardRepository billPaymentCreditCardRepository, ILogManager logManager, BillPaymentFinder billPaymentFinder, CheckPaymentFinder checkPaymentFinder) {
			// Only the log manager is checked here; the other dependencies are stored exactly as
			// passed.
			logManager.RequireNotNull("logManager");
			_billPaymentCheckRepository = billPaymentCheckRepository;
			_checkRepository = checkRepository;
			_billPaymentCreditCardRepository = billPaymentCreditCardRepository;

			_billPaymentFinder = billPaymentFinder;
			_checkPaymentFinder = checkPaymentFinder;
			_log = logManager.GetLogger(GetType());
		}

		public IEnumerable<Payment> GetPaymentsAfter(DateTime dateTime, Vendor[] vendors, BankAccount[] bankAccounts) {
			_log.Info("GetPaymentsAfterAsync()");

			List<Payment> payments = new List<Payment>();

			// Creates an empty list whose anonymous element type has the same property names,
			// types and order as the three projections below. C# treats those as one type within
			// the assembly, so results from every source can be added to this single list.
			var checks = Enumerable.Empty<string>().Select(p => new {
				BankAccountListId = p,
				PayeeEntityRef = new PayeeEntityRef(),
				Amount = 0.0m,
				TransactionId = p,
				RefNumber = p,
				TxnDate = default(DateTime)
			}).ToList();  //gets set below

			try {
				QueryResponse<BillPaymentCheckRet> response = _billPaymentCheckRepository.Select(new BillPaymentCheckQueryCriteria {
					IncludeLineItems = false,
					TransactionDate = dateTime
				});
				checks.AddRange(response.Select(p => new {
					BankAccountListId = p.BankAccountRef.ListId,
					p.PayeeEntityRef,
					p.Amount,
					p.TransactionId,
					p.RefNumber,
					p.TxnDate
				}));
			} catch (Exception ex) {
				// Only the message is logged and processing continues, so a failed source simply
				// adds nothing.
				_log.ErrorFormat("Error getting BillPaymentChecks. Ex: {0}", ex.Message);
			}
			try {
				QueryResponse<CheckRet> response = _checkRepository.Select(new CheckPaymentCheckQueryCriteria {
					IncludeLineItems = false,
					TransactionDate = dateTime
				});
				checks.AddRange(response.Select(p => new {
					BankAccountListId = p.AccountRef.ListId,
					p.PayeeEntityRef,
					p.Amount,
					p.TransactionId,
					p.RefNumber,
					p.TxnDate
				}));
			}
			catch (Exception ex) {
				_log.ErrorFormat("Error getting Checks. Ex: {0}", ex.Message);
			}

			try
			{
				QueryResponse<BillPaymentCreditCardRet> response = _billPaymentCreditCardRepository.Select(new BillPaymentCreditCardQueryCriteria
				{
					IncludeLineItems = false,
					TransactionDate = dateTime
				});
				// Credit card bill payments carry no bank account reference in this projection.
				// The empty id keeps the element shape and is still used in the bank account
				// lookup below.
				checks.AddRange(response.Select(p => new
				{
					BankAccountListId = string.Empty,
					p.PayeeEntityRef,
					p.Amount,
					p.TransactionId,
					p.RefNumber,
					p.TxnDate
				}));
			}
			catch (Exception ex)
			{
				_log.ErrorFormat("Error getting credit card payments. Ex: {0}", ex.Message);
			}

			foreach (var p in checks) {
				try
				{
					// SingleOrDefault gives null when nothing matches, and the payment is still
					// added. It throws when two accounts share the id, and the catch below then
					// logs and drops only that payment.
					BankAccount bankAccount = bankAccounts.SingleOrDefault(a => p.BankAccountListId == a.ClientReferenceId);
					// A missing payee yields a null vendor instead of a NullReferenceException
					// inside the lambda.
					Vendor vendor = p.PayeeEntityRef == null ? null : vendors.SingleOrDefault(a => p.PayeeEntityRef.ListId == a.ClientReferenceId);

					var payment = new Payment
						{
							Amount = p.Amount,
							BankAccount = bankAccount,
							CheckNumber = p.RefNumber,
							ClientReferenceId = p.TransactionId,
							Vendor = vendor,
							DocumentDate = p.TxnDate
						};
					payments.Add(payment);
				}
				catch (Exception ex)
				{
					_log.ErrorFormat("Error getting Payment. Ex: {0}", ex.Message);
				}
			}
			return payments;
		}

		public Payment[] GetPaymentsToSync(int maxDaysInPast, Vendor[] melvivexVendors, BankAccount[] melvivexBankAccounts, BankAccount[] quickBooksBankAccounts) {
			var payments = new List<Payment>();
			// Bill payments are added before check payments. The two result sets are concatenated
			// without removing duplicates.
			IEnumerable<Payment> billPayments = _billPaymentFinder.FindNewestToSync(maxDaysInPast, melvivexVendors, melvivexBankAccounts, quickBooksBankAccounts);
			payments.AddRange(billPayments);
			IEnumerable<Payment> checkPayments = _checkPaymentFinder.FindNewestToSync(maxDaysInPast, melvivexVendors, melvivexBankAccounts, quickBooksBankAccounts);
			payments.AddRange(checkPayments);

			return payments.ToArray();
		}

		/// <summary>
		/// Lookup of already-printed payments goes entirely to the bill payment finder; the check
		/// payment finder is not used.
		/// </summary>
		public Payment[] GetPaymentsAlreadyPrinted(Vendor[] melvivexVendors, int daysBackToSearch) {
			return _billPaymentFinder.FindPrintedCheckAndCreditCardPayments(melvivexVendors, daysBackToSearch);
		}
	}
}
