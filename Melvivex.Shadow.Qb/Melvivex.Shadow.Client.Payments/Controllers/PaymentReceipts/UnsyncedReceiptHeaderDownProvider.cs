/*
 * Finds payment receipts recorded on the Melvivex side that have no counterpart in QuickBooks for
 * the given customers. It reads Melvivex receipts newer than a cutoff set by the user's maximum
 * payment age. It reads QuickBooks receipt headers over a window that reaches further back by a
 * padding setting. It keeps each Melvivex receipt that neither match rule pairs with a QuickBooks
 * header.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.Controllers.PaymentReceipts
{
    using System;

    using Melvivex.Shadow.Domain.Sync.Services;

    public class UnsyncedReceiptHeaderDownProvider : IUnsyncedReceiptHeaderDownProvider
    {
        private const int PackageMaximumCheckLength = 20;
        private readonly IMelvivexPaymentReceiptProvider _melvivexPaymentReceiptProvider;
        private readonly IQuickBooksPaymentReceiptProvider _quickBooksPaymentReceiptProvider;
        private readonly IUserSettings _userSettings;

        public UnsyncedReceiptHeaderDownProvider(IUserSettings userSettings, IMelvivexPaymentReceiptProvider melvivexPaymentReceiptProvider, IQuickBooksPaymentReceiptProvider quickBooksPaymentReceiptProvider)
        {
            userSettings.RequireNotNull("userSettings");
            _melvivexPaymentReceiptProvider = melvivexPaymentReceiptProvider;
            _quickBooksPaymentReceiptProvider = quickBooksPaymentReceiptProvider;
            _userSettings = userSettings;
        }

        public PaymentReceiptHeader[] GetUnsyncedPaymentReceiptHeadersFromMelvivex(Customer[] customers)
        {
            customers.RequireNotNull("customers");
            // With MaxPaymentAgeDays 30 and DeduplicationPaddingDays 5, Melvivex receipts after
            // today minus 30 days are compared against QuickBooks headers after today minus 35.
            // QuickBooks headers a few days older than the cutoff therefore still take part in
            // matching.
            var cutoff = DateTime.Today.SubtractDays(_userSettings.MaxPaymentAgeDays);
            var melvivexPaymentReceipts = _melvivexPaymentReceiptProvider.GetReceivedPaymentsAfter(cutoff, customers);
            var quickBooksPaymentReceiptHeaders = _quickBooksPaymentReceiptProvider.GetReceivedPaymentHeadersAfter(cutoff.SubtractDays(_userSettings.DeduplicationPaddingDays), customers);
            var unsyncedDocuments = new List<PaymentReceiptHeader>();

            foreach (var melvivexPaymentReceipt in melvivexPaymentReceipts)
            {
                // A receipt counts as synced if a QuickBooks header equals it. It also counts as
                // synced if its check number fits the generated reference pattern and some
                // QuickBooks header has no check number but the same amount and sent date. Only
                // receipts that fail both tests are added, and each QuickBooks header is scanned
                // once per Melvivex receipt.
                if (!quickBooksPaymentReceiptHeaders.Any(x => x.Equals(melvivexPaymentReceipt))
                    && !(PaymentReceiptReferenceNumberGenerator.MatchesGeneratedPattern(melvivexPaymentReceipt.CheckNumber)
                        && quickBooksPaymentReceiptHeaders.Any(
                            x => string.IsNullOrEmpty(x.CheckNumber) && x.Amount == melvivexPaymentReceipt.Amount && x.SentDate == melvivexPaymentReceipt.SentDate)))
                {
                    unsyncedDocuments.Add(melvivexPaymentReceipt);
                }
            }

            return unsyncedDocuments.ToArray();
        }
    }
}
