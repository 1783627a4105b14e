/*
 * Builds the list of Melvivex payments that have no counterpart among QuickBooks payments, so they
 * can be offered as available. Payments sent within the user's MaxPaymentAgeDays are compared with
 * QuickBooks payments from the same window, and any that match are dropped. Each remaining
 * payment's remittances are then filled with the QuickBooks bill or vendor credit found by vendor
 * client reference and invoice number. The static predicates supply the match rules that
 * GetAvailablePayments combines.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using log4net;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Core.Extensions;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Domain.Sync;
namespace Melvivex.Shadow.Client.Payments.Controllers
{
	public class AvailablePaymentsDownController : IAvailablePaymentsDownController
	{
		private readonly IMelvivexPaymentProvider _melvivexPaymentProvider;
		private readonly IQuickBooksPaymentProvider _quickBooksPaymentProvider;
		private readonly IAccountingPackageBillsProvider _quickBooksBillsProvider;
		private readonly IQuickBooksVendorCreditProvider _quickBooksVendorCreditProvider;
		private readonly IUserSettings _userSettings;
		private readonly ILog _log;

		public AvailablePaymentsDownController(IMelvivexPaymentProvider melvivexPaymentProvider,
			IQuickBooksPaymentProvider quickBooksPaymentProvider, 
			ILogManager logManager, 
			IAccountingPackageBillsProvider quickBooksBillsProvider, 
			IQuickBooksVendorCreditProvider quickBooksVendorCreditProvider, 
			IUserSettings userSettings)
		{
			melvivexPaymentProvider.RequireNotNull("melvivexPaymentProvider");
			quickBooksPaymentProvider.RequireNotNull("quickBooksPaymentProvider");
			logManager.RequireNotNull("logManager");

			_melvivexPaymentProvider = melvivexPaymentProvider;
			_quickBooksPaymentProvider = quickBooksPaymentProvider;
			_quickBooksBillsProvider = quickBooksBillsProvider;
			_quickBooksVendorCreditProvider = quickBooksVendorCreditProvider;
			_userSettings = userSettings;
			_log = logManager.GetLogger(GetType());
		}

		public Payment[] GetAvailablePayments(Vendor[] vendors, BankAccount[] bankAccounts)
		{
			vendors.RequireNotNull("vendors");
			bankAccounts.RequireNotNull("bankAccounts");

			_log.InfoFormat("GetAvailablePaymentsAsync(vendors={0}, bankAccounts={1})", vendors.Length, bankAccounts.Length);

			// The same MaxPaymentAgeDays value bounds both sources: the Melvivex provider takes it
			// as a day count, the QuickBooks provider as a date.
			var earliestPaymentDate = DateTime.Now.SubtractDays(_userSettings.MaxPaymentAgeDays);
			var melvivexPayments = _melvivexPaymentProvider.GetSentPaymentsAfter(_userSettings.MaxPaymentAgeDays, vendors, bankAccounts);
			var quickBooksPayments = _quickBooksPaymentProvider.GetPaymentsAfter(earliestPaymentDate, vendors, bankAccounts);
			var availablePayments = new List<Payment>();

			foreach (var melvivexPayment in melvivexPayments)
			{
				// Each payment is handled on its own. An exception is wrapped and logged with the
				// check number, that payment is left out, and the loop continues.
				try
				{
					// if the payment doesn't match a supported one in QB, then we add it to the "Available payments" list
					var notSupported  = melvivexPayment.Vendor != null && quickBooksPayments.Any(x =>
						PaymentClientReferenceIdsMatch(x, melvivexPayment) ||
						CheckPaymentDoesNotHaveBankAccount(melvivexPayment) ||
						CheckPaymentMatchesOnVendorCheckNumberAndBankAccount(x, melvivexPayment) ||
						CreditCardPaymentMatchesOnVendorAmountDateAndRemittanceCount(x, melvivexPayment));

					// A payment with a null Vendor is never treated as matched.
					// CheckPaymentDoesNotHaveBankAccount ignores the QuickBooks payment, so a
					// non-card payment without a bank account is dropped whenever QuickBooks
					// returned any payment at all.
					if (notSupported)
						continue;

					// At this point, we know that the current payment is not in quickbooks and needs to be added as an "Available" payment
					// and we need to check and see if any remittances have already been integrated.
					foreach (var remittance in melvivexPayment.Remittances)
					{
						// A positive amount is looked up as a bill; zero or negative is looked up
						// as a vendor credit. Both lookups use the payment vendor's
						// ClientReferenceId.
						if (remittance.InvoiceAmount > 0)
							remittance.Bill = _quickBooksBillsProvider.GetBill(melvivexPayment.Vendor.ClientReferenceId, remittance.InvoiceNumber);
						else
							remittance.Bill = _quickBooksVendorCreditProvider.GetVendorCredit(melvivexPayment.Vendor.ClientReferenceId, remittance.InvoiceNumber);
					}

					availablePayments.Add(melvivexPayment);
				}
				catch (Exception ex)
				{
					var exception = new GettingAvailablePaymentException(ex.Message, ex);
					_log.Error(string.Format("Error getting available payment. Check number: {0}, Ex: {1}", melvivexPayment.CheckNumber, exception));
					exception.LogException(melvivexPayment);
				}
			}

			_log.InfoFormat("Found {0} available payments", availablePayments.Count);
			return availablePayments.ToArray();
		}

		private static bool CreditCardPaymentMatchesOnVendorAmountDateAndRemittanceCount(Payment packagePayment, Payment melvivexPayment)
		{
			// The credit card rule needs matching vendor Id, amount and document date. When the
			// Melvivex payment has a check number, the check numbers must also match after
			// LeftTruncateWithEllipsis(11). Amounts are compared as current-culture currency
			// strings, so in en-US 10.004 and 10.001 both read $10.00 and match.
			return (melvivexPayment.PaymentMethod == "Credit Card") 
				&& (packagePayment.Vendor?.Id == melvivexPayment.Vendor.Id)
				&& (packagePayment.Amount.ToString("C") == melvivexPayment.Amount.ToString("C"))
				&& (string.IsNullOrEmpty(melvivexPayment.CheckNumber) || (packagePayment.CheckNumber.LeftTruncateWithEllipsis(11) == melvivexPayment.CheckNumber.LeftTruncateWithEllipsis(11)))
				&& (packagePayment.DocumentDate == melvivexPayment.DocumentDate);
		}

		private static bool PaymentClientReferenceIdsMatch(Payment x, Payment melvivexPayment)
		{
			return x.ClientReferenceId == melvivexPayment.ClientReferenceId;
		}

		private static bool CheckPaymentMatchesOnVendorCheckNumberAndBankAccount(Payment packagePayment, Payment melvivexPayment)
		{
			// The non-card rule compares vendors and bank accounts with ==, compares check numbers
			// after LeftTruncateWithEllipsis(11), and needs the Melvivex bank account to be set.
			return melvivexPayment.PaymentMethod != "Credit Card"
				&& packagePayment.Vendor == melvivexPayment.Vendor
				&& packagePayment.CheckNumber.LeftTruncateWithEllipsis(11) == melvivexPayment.CheckNumber.LeftTruncateWithEllipsis(11)
				&& melvivexPayment.BankAccount != null
				&& packagePayment.BankAccount == melvivexPayment.BankAccount;
		}
		
		private static bool CheckPaymentDoesNotHaveBankAccount(Payment melvivexPayment)
		{
			return melvivexPayment.PaymentMethod != "Credit Card" && melvivexPayment.BankAccount == null;
		}		
	}
}
