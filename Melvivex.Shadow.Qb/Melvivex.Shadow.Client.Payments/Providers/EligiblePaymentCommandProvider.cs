/*
 * Builds the list of QuickBooks payments to send to Melvivex. It first sets each supplied Melvivex
 * bank account to linked or unlinked by matching ClientReferenceId against QuickBooks accounts,
 * then fetches QuickBooks payments within the configured age and splits them into void and
 * non-void. A non-void payment with no Melvivex counterpart becomes a command, while a matched one
 * is only corrected and persisted as sent. A void payment is returned only when a live Melvivex
 * payment exists, and it carries that payment's Id and SettlementId. A loading message is
 * published to the renderer before each fetch.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Payments.Providers
{
    public class EligiblePaymentCommandProvider : IEligiblePaymentCommandProvider
    {
        private readonly IMelvivexVendorProvider _melvivexVendorProvider;
        private readonly IQuickBooksBankAccountProvider _quickBooksBankAccountProvider;
        private readonly IQuickBooksPaymentProvider _quickBooksPaymentProvider;
        private readonly IMelvivexPaymentProvider _melvivexPaymentProvider;
        private readonly IQuickBooksPaymentPersister _quickBooksPaymentPersister;
        private readonly IDateRangeSettings _dateRangeSettings;
        private readonly IWorkflowRenderer _renderer;

        public EligiblePaymentCommandProvider(IMelvivexVendorProvider melvivexVendorProvider,
                                              IQuickBooksBankAccountProvider quickBooksBankAccountProvider,
                                              IQuickBooksPaymentProvider quickBooksPaymentProvider,
                                              IMelvivexPaymentProvider melvivexPaymentProvider,
                                              IQuickBooksPaymentPersister quickBooksPaymentPersister,
                                              IDateRangeSettings dateRangeSettings,
                                              IWorkflowRenderer renderer)
        {
            _melvivexVendorProvider = melvivexVendorProvider;
            _quickBooksBankAccountProvider = quickBooksBankAccountProvider;
            _quickBooksPaymentProvider = quickBooksPaymentProvider;
            _melvivexPaymentProvider = melvivexPaymentProvider;
            _quickBooksPaymentPersister = quickBooksPaymentPersister;
            _dateRangeSettings = dateRangeSettings;
            _renderer = renderer;
        }

        /// <summary>
        /// Changes LinkStatus on every account passed in, so callers see the linked state
        /// afterwards. When QuickBooks yields no payments at all, it returns an empty array without
        /// fetching Melvivex payments.
        /// </summary>
        public Payment[] GetEligiblePaymentCommands(BankAccount[] melvivexBankAccounts)
        {
            melvivexBankAccounts.RequireNotNull("melvivexBankAccounts");

            _renderer.PublishLoadingView(CommunicatingSystem.Melvivex, "Getting Vendors from Melvivex");
            var melvivexVendors = _melvivexVendorProvider.GetAllVendors().ToArray();

            _renderer.PublishLoadingView(CommunicatingSystem.Melvivex, "Getting Bank Accounts from QuickBooks");
            var quickBooksBankAccounts = _quickBooksBankAccountProvider.GetEntities();
            // Setup the Bank Accounts.
            foreach (var melvivexBankAccount in melvivexBankAccounts)
            {
                // Link Bank Accounts in Melvivex needing to be linked.
                if (!string.IsNullOrEmpty(melvivexBankAccount.ClientReferenceId) && quickBooksBankAccounts.Any(q => q.ClientReferenceId == melvivexBankAccount.ClientReferenceId))
                {
                    melvivexBankAccount.LinkStatus = LinkStatus.Linked;
                }
                else
                {
                    // A null or empty ClientReferenceId always lands here, even when a QuickBooks
                    // account also has an empty id, because the emptiness check is evaluated
                    // first.
                    melvivexBankAccount.LinkStatus = LinkStatus.Unlinked;
                }
            }

            _renderer.PublishLoadingView(CommunicatingSystem.QuickBooks, "Getting payments from QuickBooks");
            // Runs after the linking loop, so the bank accounts handed over already carry their
            // new LinkStatus. The Melvivex fetch below gets the same MaxPaymentCommandAgeDays
            // value.
            var allQuickBooksPayments = _quickBooksPaymentProvider.GetPaymentsToSync(_dateRangeSettings.MaxPaymentCommandAgeDays,
                                                                                     melvivexVendors,
                                                                                     melvivexBankAccounts.ToArray(),
                                                                                     quickBooksBankAccounts.ToArray());
            // Both Where results are deferred, so each Any and foreach below filters
            // allQuickBooksPayments again.
            var quickBooksVoidPayments = allQuickBooksPayments.Where(x => x.IsVoid);
            var quickBooksPayments = allQuickBooksPayments.Where(x => !x.IsVoid);

            if (!quickBooksPayments.Any() && !quickBooksVoidPayments.Any())
            {
                return new Payment[0];
            }

            _renderer.PublishLoadingView(CommunicatingSystem.Melvivex, "Getting payments from Melvivex");
            var melvivexPayments = _melvivexPaymentProvider.GetAllPaymentsAfter(_dateRangeSettings.MaxPaymentCommandAgeDays,
                                                                                melvivexVendors,
                                                                                melvivexBankAccounts.ToArray());
            _renderer.PublishLoadingView(CommunicatingSystem.Shadow, "Identifying payments that have already been sent");
            var paymentCommands = new List<Payment>();

            foreach (var quickBookPayment in quickBooksPayments)
            {

                // Matches on ClientReferenceId alone, whether the Melvivex payment is void or not.
                // SingleOrDefault throws if two Melvivex payments share the id, and it gives null
                // when none does.
                var melvivexPayment = melvivexPayments.SingleOrDefault(x => x.ClientReferenceId == quickBookPayment.ClientReferenceId);
                if (melvivexPayment == null)
                {
                    paymentCommands.Add(quickBookPayment);
                }

                else if (quickBookPayment.IsPrinted == false || quickBookPayment.CheckNumber != melvivexPayment.CheckNumber)
                {
                    // An already sent payment is never re-sent. If QuickBooks shows it unprinted
                    // or with another check number, it takes Melvivex's number and is saved as
                    // printed. For example, QuickBooks 1001 against Melvivex 1002 becomes 1002. A
                    // payment that already agrees is left out untouched.
                    quickBookPayment.IsPrinted = true;
                    quickBookPayment.CheckNumber = melvivexPayment.CheckNumber;
                    _quickBooksPaymentPersister.MarkPaymentSent(quickBookPayment);
                }

            }
            _renderer.PublishLoadingView(CommunicatingSystem.Shadow, Properties.Resources.IdentifyingPaymentsToVoidWorkflowMessage);
            // Void commands are appended after the new payment commands, so new payments come
            // first in the result.
            paymentCommands.AddRange(GetPaymentsToVoid(quickBooksVoidPayments, melvivexPayments));
            return paymentCommands.ToArray();
        }

        /// <summary>
        /// A void QuickBooks payment is kept only if exactly one non-void Melvivex payment has its
        /// ClientReferenceId. Payments never sent, or already voided in Melvivex, are dropped. Two
        /// live matches make SingleOrDefault throw.
        /// </summary>
        private static IEnumerable<Payment> GetPaymentsToVoid(IEnumerable<Payment> quickBooksVoidPayments,
                                                              IEnumerable<Payment> sentMelvivexPayments)
        {
            var paymentsToVoid = new List<Payment>();
            foreach (var voidedPayment in quickBooksVoidPayments)
            {
                var melvivexPayment = sentMelvivexPayments.SingleOrDefault(x => x.ClientReferenceId == voidedPayment.ClientReferenceId && !x.IsVoid);

                // Melvivex Payment exists for the QB payment marked as void
                if (melvivexPayment != null)
                {
                    AddMelvivexDataToPayment(voidedPayment, melvivexPayment);
                    paymentsToVoid.Add(voidedPayment);
                }
            }

            return paymentsToVoid;
        }

        /// <summary>
        /// Changes the QuickBooks payment in place, so the returned void command points at the
        /// Melvivex record.
        /// </summary>
        private static void AddMelvivexDataToPayment(Payment paymentToModify,
                                                     Payment melvivexPayment)
        {
            paymentToModify.Id = melvivexPayment.Id;
            paymentToModify.SettlementId = melvivexPayment.SettlementId;
        }
    }
}
