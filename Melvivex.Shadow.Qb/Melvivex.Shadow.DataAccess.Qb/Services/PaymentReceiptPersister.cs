/*
 * Turns a payment receipt into a QuickBooks ReceivePaymentAdd request and stores it through the
 * received-payment repository. Credit memos are distributed over the remittance and the default
 * discount expense account is fetched before the code decides how the payment is applied. If no
 * remittance line can be applied, credits are not auto-applied and the payment is posted to the
 * customer's default AR account. Otherwise each open invoice line becomes an
 * applied-to-transaction entry. Two known QuickBooks failures are rethrown as specific exception
 * types.
 */
using System.Linq;
using System.Text.RegularExpressions;
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb.Properties;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
using Melvivex.Shadow.Domain.Sync.Services;
using CodeContracts = RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    using DataAccess.Qb.Services.PaymentsIntoQuickBooks;
    using Extensions;

    public class PaymentReceiptPersister : IQuickBooksPaymentReceiptPersister
    {
        private readonly IReceivedPaymentRepository _repository;
        private readonly IDefaultDiscountAccountProvider _discountAccountProvider;
        private readonly IDefaultArAccountProvider _defaultARAccountProvider;
        private readonly IUserSettings _userSettings;
        private readonly ICreditMemoDistributor _creditMemoDistributer;

        public PaymentReceiptPersister(IReceivedPaymentRepository repository,
            IDefaultDiscountAccountProvider discountAccountProvider,
            IDefaultArAccountProvider defaultARAccountProvider,
            IUserSettings userSettings,
            ICreditMemoDistributor creditMemoDistributer
            )
        {
            _repository = repository;
            _discountAccountProvider = discountAccountProvider;
            _defaultARAccountProvider = defaultARAccountProvider;
            _userSettings = userSettings;
            _creditMemoDistributer = creditMemoDistributer;
        }

        public void PersistPaymentReceipt(PaymentReceipt paymentReceipt)
        {
            CodeContracts.CodeContractExtensions.RequireNotNull(paymentReceipt, "paymentReceipt");

            try
            {
                var receivePaymentAdd = paymentReceipt.ToReceivePaymentAdd();

                // Runs before the remittance is inspected below, so CannotApplyRemittance and the
                // item mapping both see the remittance after distribution.
                _creditMemoDistributer.DistributeCreditMemos(paymentReceipt.Remittance);

                var discountAccount = _discountAccountProvider.GetDefaultDiscountExpenseAccount();

                if (CannotApplyRemittance(paymentReceipt))
                {
                    // Note: Should've mapped AutoApplyCredits to XmlSchema.ReceivePaymentAdd
                    receivePaymentAdd.Items = new[] { "false" };

                    // The customer and the user's MaxPaymentAgeDays setting are handed to the AR
                    // account provider, which chooses the account the unapplied payment posts to.
                    var defaultArAccount = _defaultARAccountProvider.GetDefaultDebitAccount(paymentReceipt.Customer, _userSettings.MaxPaymentAgeDays);

                    receivePaymentAdd.ARAccountRef = new ARAccountRef { ListId = defaultArAccount.ListId };
                }
                else
                {
                    // Only invoice remittances with an invoice and a positive remaining balance
                    // are applied. Amounts use invariant culture with two decimals, so 12.5
                    // becomes "12.50" even where the local decimal separator is a comma.
                    receivePaymentAdd.Items = paymentReceipt.Remittance
                        .Where(x => x.RemittanceType == RemittanceType.Invoice && x.Invoice != null && x.Invoice.BalanceRemaining > 0)
                        .Select(x => new AppliedToTxnAdd
                        {
                            DiscountAccountRef = discountAccount,
                            DiscountAmount = x.Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                            PaymentAmount = x.AppliedAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                            SetCredit = Mapper.Map<SetCredit[]>(x.AppliedCredits.ToArray()),
                            TxnID = new AppliedToTxnAddTxnID { Value = x.Invoice.ClientReferenceId }
                        }).ToArray();
                }

                _repository.Add(receivePaymentAdd);
            }
            catch (QuickBooksException ex) when (!string.IsNullOrEmpty(ex.Message) && Regex.IsMatch(ex.Message, Resources.QBTransactionInUseRegex, RegexOptions.IgnoreCase))
            {
                throw new QuickBooksTransactionInUseException(ex.Message, ex);
            }
            catch (System.Runtime.InteropServices.COMException comException) when (!string.IsNullOrEmpty(comException.Message) && comException.Message == Resources.QBClosedConnectionMessage)
            {
                throw new QuickBooksClosedConnectionException(comException.Message, comException);
            }
        }

        /// <summary>
        /// Returns true when the remittance is empty, when every line has an invoice with a zero
        /// balance, or when no line has an invoice. Lines [invoice balance 0, invoice balance 50]
        /// give false. Lines [no invoice, invoice balance 0] also give false, and the filter in
        /// PersistPaymentReceipt then produces an empty Items array.
        /// </summary>
        private bool CannotApplyRemittance(PaymentReceipt receipt)
        {
            // No remittance no need to apply
            if (receipt.Remittance.Any())
            {
                if (!receipt.Remittance.All(x => x.Invoice != null && x.Invoice.BalanceRemaining == 0))
                {
                    return receipt.Remittance.All(x => x.Invoice == null);
                }
            }
            return true;
        }
    }
}
